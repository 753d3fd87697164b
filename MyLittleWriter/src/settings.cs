/*
 * Declares two shared static lookup tables and an RGB colour with component access, component-wise
 * comparison and a hexadecimal rendering.
 */
using System.Collections;

/// <summary>
/// Neither table has an initializer, so each stays null until something assigns it.
/// </summary>
internal class StaticTables
{
    internal static Hashtable FontPropLookup;
    internal static Hashtable TagLookup;
}

namespace MyLittleWriter
{
    public class Color
    {
        private int StoreRed,
            StoreGreen,
            StoreBlue;

        public Color(int pRed, int pGreen, int pBlue)
        {
            StoreRed = pRed;
            StoreGreen = pGreen;
            StoreBlue = pBlue;
        }

        public int Red
        {
            set { StoreRed = value; }
            get { return StoreRed; }
        }

        public int Green
        {
            set { StoreGreen = value; }
            get { return StoreGreen; }
        }

        public int Blue
        {
            set { StoreBlue = value; }
            get { return StoreBlue; }
        }

        /// <summary>
        /// Compares only the three components, and reads pColor's properties directly, so pColor
        /// must not be null.
        /// </summary>
        public bool Equals(Color pColor)
        {
            return StoreRed == pColor.Red && StoreGreen == pColor.Green && StoreBlue == pColor.Blue;
        }

        public string Hex
        {
            get
            {
                // Each component is written in lowercase hex with no padding, so (255, 0, 16)
                // renders as 0xff010.
                return "0x" + string.Format("{0:x}", StoreRed) + string.Format("{0:x}", StoreGreen) + string.Format("{0:x}", StoreBlue);
            }
        }
    }
}
