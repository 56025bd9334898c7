/*
 * Formats digits typed into a TextMesh Pro input field as (ddd) ddd-dddd. Any non-digit is
 * rejected with a zero character. For a digit, the loop walks every index up to the current text
 * length; only the case equal to that length changes the text, and pos keeps the value set by that
 * last case. Typing ten digits into an empty field gives "(555) 555-5555", 14 characters, with pos
 * at 14.
 */
using System;
using UnityEngine;

namespace TMPro
{
    [Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        // Custom text input validation function for phone numbers
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            
            // Check for valid characters.
            if (ch < '0' || ch > '9')
            {
                return (char)0;
            }

            var currentLength = text.Length;

            // Example: "(55" has length 3, so cases 0 to 3 run, and case 3 appends the digit plus
            // ") " to give "(555) " with pos 6.
            for (int i = 0; i < currentLength + 1; i++)
            {
                switch (i)
                {
                    case 0:
                        if (i == currentLength)
                        {
                            // Starting from an empty field, the opening parenthesis goes in front
                            // of the first digit, giving two characters and pos 2.
                            text = "(" + ch;    
                        }
                        pos = 2;
                        break;
                    case 1:
                        if (i == currentLength)
                        {
                            text += ch;
                        }
                        pos = 2;
                        break;
                    case 2:
                        if (i == currentLength)
                        {
                            text += ch;
                        }
                        pos = 3;
                        break;
                    case 3:
                        if (i == currentLength)
                        {
                            text += ch + ") ";    
                        }
                        pos = 6;
                        break;
                    // Cases 1, 4, 5 and 9 are reached only when the text has been cut to those
                    // lengths, and they add the missing separator before the digit; e.g. "(555"
                    // plus 1 becomes "(555) 1" with pos 7.
                    case 4:
                        if (i == currentLength)
                        {
                            text += ") " + ch;
                        }
                        pos = 7;
                        break;
                    case 5:
                        if (i == currentLength)
                        {
                            text += " " + ch;
                        }
                        pos = 7;
                        break;
                    case 6:
                        if (i == currentLength)
                        {
                            text += ch;
                        }
                        pos = 7;
                        break;
                    case 7:
                        if (i == currentLength)
                        {
                            text += ch;
                        }
                        pos = 8;
                        break;
                    case 8:
                        if (i == currentLength)
                        {
                            text += ch + "-";
                        }
                        pos = 10;
                        break;
                    case 9:
                        if (i == currentLength)
                        {
                            text += "-" + ch;
                        }
                        pos = 11;
                        break;
                    case 10:
                        if (i == currentLength)
                        {
                            text += ch;
                        }
                        pos = 11;
                        break;
                    case 11:
                        if (i == currentLength)
                        {
                            text += ch;
                        }
                        pos = 12;
                        break;
                    case 12:
                        if (i == currentLength)
                        {
                            text += ch;
                        }
                        pos = 13;
                        break;
                    case 13:
                        if (i == currentLength)
                        {
                            text += ch;
                        }
                        pos = 14;
                        break;
                    // At 14 characters or more, no case matches the current length, so the text is
                    // unchanged, pos stays at 14 from case 13, and the digit is still returned.
                    default:
                        continue;
                }
            }
            
            return ch;
        }
    }
}
