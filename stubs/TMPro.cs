// TextMesh Pro stand-in: the base class of the custom input validators. An input field hands each typed
// character to Validate(ref text, ref pos, ch).
namespace TMPro
{
    public abstract class TMP_InputValidator
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
