/*
 * Declares a two-field structure with a size and a time field.
 */
namespace ValdaLin {
    struct LASTINPUTINFO {
        public uint cbSize;
        public int dwTime;
    }
}
