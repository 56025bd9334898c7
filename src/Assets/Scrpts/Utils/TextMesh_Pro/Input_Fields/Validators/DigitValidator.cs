using System;
using UnityEngine;

namespace TMPro
{
    [Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function for digits
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Check for valid characters.
            if (ch >= '0' && ch <= '9')
            {
                // The digit is appended to the end regardless of the incoming pos. Returning 0
                // rejects the character.
                text += ch;
                pos += 1;
                return ch;
            }
            
            return (char)0;
        }
    }
}
