/*
 * Checks the digit and phone-number validators through Scene.Type, which feeds the characters one
 * at a time to empty text.
 */
using TMPro;
using Xunit;

public class ValidatorTests
{
    [Fact]
    public void DigitValidatorKeepsDigitsOnly()
    {
        Assert.Equal("42", Scene.Type(new TMP_DigitValidator(), "4a2"));
    }

    [Fact]
    public void PhoneNumberValidatorFormatsTenDigits()
    {
        Assert.Equal("(555) 123-4567", Scene.Type(new TMP_PhoneNumberValidator(), "5551234567"));
        // An eleventh digit is dropped once ten digits are formatted.
        Assert.Equal("(555) 123-4567", Scene.Type(new TMP_PhoneNumberValidator(), "55512345678"));
    }

    [Fact]
    public void PhoneNumberValidatorRefusesLetters()
    {
        var text = "(55";
        var pos = 3;

        // A refused character returns '\0' and leaves the text unchanged.
        Assert.Equal('\0', new TMP_PhoneNumberValidator().Validate(ref text, ref pos, 'a'));
        Assert.Equal("(55", text);
    }
}
