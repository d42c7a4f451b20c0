/*
 * Converts between three forms of one fixed 18-entry color palette: numeric index strings,
 * color-name strings and System.Drawing.Color values. The shared sColors array is the single list
 * of names, and both name-producing methods index into it by casting RemoteTester.enumColors
 * members to int. A typical chain is StringIndexToColor or ColorToString to get a name, then
 * StringToColor to get a drawable Color. Every lookup that finds no match falls back to black
 * rather than throwing.
 */
using System;

using System.Drawing;
using RemoteTester;

namespace USBtoI2C
{
    /// <summary>
    /// Holds only static members and no per-instance state, so every caller shares the same
    /// palette.
    /// </summary>
    public class GlobalMethods
    {
         /// <summary>
         /// Palette order matters because entries are read by position through enumColors casts and
         /// by the literal indexes "0" to "17" below. Adding a name here also needs a matching case
         /// in each switch.
         /// </summary>
         private static string[] sColors ={"Black" , "Blue" , "BlueViolet" ,  "Chocolate" , "Gray" , 
        "Green" , "LawnGreen", "Lime", "Magenta" , "Maroon" ,"MidnightBlue" , "Olive" , "Orange" , 
        "OrangeRed" , "Purple" , "Red" , "SaddleBrown" , "SeaGreen"};
          
        /// <summary>
        /// Returns 18 for the palette as declared. Callers can use it as the upper bound for the
        /// index strings StringIndexToColor accepts.
        /// </summary>
        public static int GetStrColorLength()
        {
            return (sColors.Length);
        }

        /// <summary>
        /// Hands out the field itself rather than a copy, so any element a caller overwrites
        /// changes what every other method here returns.
        /// </summary>
        public static string[] GetStrColor()
        {
            return (sColors);
        }


        /// <summary>
        /// Maps a decimal index string to a palette name, for example "2" goes through
        /// enumColors.BlueViolet to "BlueViolet".
        /// </summary>
        public static String StringIndexToColor(String StrColor)
        {
            // Pre-set to the first entry so the result is defined even before the switch runs.
            String mColors = sColors[0];
      
            // Matching is exact string comparison, so "03", " 3" or "3.0" match no case and take
            // the default. A null input also takes the default, because a C# string switch matches
            // null to no case label.
            switch (StrColor)
            {

                case "0":

                    mColors = sColors[(int)enumColors.Black];
                    break;

                case "1":

                    mColors = sColors[(int)enumColors.Blue];
                    break;

                case "2":

                    mColors = sColors[(int)enumColors.BlueViolet];
                    break;

                case "3":

                    mColors = sColors[(int)enumColors.Chocolate ];
                    break;

                case "4":

                    mColors = sColors[(int)enumColors.Gray];
                    break;

                case "5":

                    mColors = sColors[(int)enumColors.Green];
                    break;

                case "6":

                    mColors = sColors[(int)enumColors.LawnGreen ];
                    break;

                case "7":

                    mColors = sColors[(int)enumColors.Lime ];
                    break;
 
                case "8":

                    mColors = sColors[(int)enumColors.Magenta];
                    break;

                case "9":

                    mColors = sColors[(int)enumColors.Maroon];
                    break;

                // Two-digit indexes are matched as whole strings, not parsed, so only the exact
                // literals "10" through "17" reach these cases.
                case "10":

                    mColors = sColors[(int)enumColors.MidnightBlue   ];
                    break;

                case "11":

                    mColors = sColors[(int)enumColors.Olive];
                    break;

                case "12":

                    mColors = sColors[(int)enumColors.Orange];
                    break;

                case "13":

                    mColors = sColors[(int)enumColors.OrangeRed ];
                    break;

                case "14":

                    mColors = sColors[(int)enumColors.Purple];
                    break;

                case "15":

                    mColors = sColors[(int)enumColors.Red];
                    break;

                case "16":

                    mColors = sColors[(int)enumColors.SaddleBrown ];
                    break;

                case "17":

                    mColors = sColors[(int)enumColors.SeaGreen];
                    break;

                // Any text outside "0" to "17" yields the first palette name instead of an error,
                // so bad input cannot be told apart from a real "0".
                default :

                     mColors = sColors[0];
                     break;
                
            }

            return mColors;
        }

        /// <summary>
        /// Maps an enumColors member to its palette name by indexing sColors with the member's
        /// integer value.
        /// </summary>
        public static String ColorToString (global::RemoteTester.enumColors Color)
        {

            String mColors = sColors[0];

            // Every named case does the same cast-and-index. The switch only limits which values
            // reach the array.
            switch (Color)
            {

                case enumColors.Black:

                    mColors =  sColors[(int)enumColors.Black];
                    break;

                case enumColors.Blue:

                    mColors = sColors[(int)enumColors.Blue];
                    break;

                case enumColors.BlueViolet:

                    mColors = sColors[(int)enumColors.BlueViolet];
                    break;

                case enumColors.Chocolate:

                    mColors = sColors[(int)enumColors.Chocolate];
                    break;

                case enumColors.Gray:

                    mColors = sColors[(int)enumColors.Gray];
                    break;

                case enumColors.Green:

                    mColors = sColors[(int)enumColors.Green];
                    break;

                case enumColors.LawnGreen:

                    mColors = sColors[(int)enumColors.LawnGreen];
                    break;

                case enumColors.Lime:

                    mColors = sColors[(int)enumColors.Lime];
                    break;

                case enumColors.Magenta:

                    mColors = sColors[(int)enumColors.Magenta];
                    break;

                case enumColors.Maroon:

                    mColors = sColors[(int)enumColors.Maroon];
                    break;

                case enumColors.MidnightBlue:

                    mColors = sColors[(int)enumColors.MidnightBlue];
                    break;

                case enumColors.Olive:

                    mColors = sColors[(int)enumColors.Olive ];
                    break;

                case enumColors.Orange:

                    mColors = sColors[(int)enumColors.Orange];
                    break;

                case enumColors.OrangeRed:

                    mColors = sColors[(int)enumColors.OrangeRed ];
                    break;

                case enumColors.Purple:

                    mColors = sColors[(int)enumColors.Purple];
                    break;

                case enumColors.Red:

                    mColors = sColors[(int)enumColors.Red];
                    break;

                case enumColors.SaddleBrown :

                    mColors = sColors[(int)enumColors.SaddleBrown];
                    break;

                case enumColors.SeaGreen:

                    mColors = sColors[(int)enumColors.SeaGreen ];
                    break;

                // Catches enumColors values with no case here, including integers cast to the enum
                // type, so the array is never indexed out of range from this method.
                default:
                    mColors = sColors[0];
                    break;

            }

            return mColors;
            
        }
        /// <summary>
        /// Turns a palette name, such as the output of the two methods above, into a
        /// System.Drawing.Color. Matching is case-sensitive, so "red" or "BLUE" fall to the
        /// default.
        /// </summary>
        public static Color StringToColor(string StrColor)
        {
            System.Drawing.Color mColor = System.Drawing.Color.Black;
            // A null or empty name matches no case and returns black through the default.
            switch (StrColor)
            {


                case "Black":

                   mColor = System.Drawing.Color.Black;
                    break;

                case "Blue":

                    mColor = System.Drawing.Color.Blue;
                    break;

                case "BlueViolet":

                    mColor = System.Drawing.Color.BlueViolet;
                    break;

                case "Chocolate":

                    mColor = System.Drawing.Color.Chocolate;
                    break;

                case "Gray":

                    mColor = System.Drawing.Color.Gray ;
                    break;

                case "Green":

                    mColor = System.Drawing.Color.Green;
                    break;

                case "LawnGreen":

                    mColor = System.Drawing.Color.LawnGreen ;
                    break;

                case "Lime":

                    mColor = System.Drawing.Color.Lime;
                    break;

                case "Magenta":

                    mColor = System.Drawing.Color.Magenta;
                    break;

                case "Maroon":

                    mColor = System.Drawing.Color.Maroon;
                    break;

                case "MidnightBlue":

                    mColor = System.Drawing.Color.MidnightBlue;
                    break;

                case "Olive":

                    mColor = System.Drawing.Color.Olive;
                    break;

                case "Orange":

                   mColor = System.Drawing.Color.Orange ;
                    break;

                case "OrangeRed":

                    mColor = System.Drawing.Color.OrangeRed ;
                    break;

                case "Purple":

                    mColor = System.Drawing.Color.Purple;
                    break;

                case "Red":

                    // Builds the color from the HTML value #ff0001 (red 255, green 0, blue 1)
                    // instead of using Color.Red. The result therefore does not compare equal to
                    // Color.Red, and any code that tests for Color.Red will not match it.
                    mColor = System.Drawing.ColorTranslator.FromHtml("#ff0001");
                    break;

                case "SaddleBrown":

                    mColor = System.Drawing.Color.SaddleBrown ;
                    break;

                case "SeaGreen":

                    mColor = System.Drawing.Color.SeaGreen ;
                    break;

                // Unrecognised names give black. Black is also the result for a real "Black", so
                // the two cases cannot be told apart.
                default:

                    mColor = System.Drawing.Color.Black;
                    break;

            }

            return mColor;
        }

    }


}
