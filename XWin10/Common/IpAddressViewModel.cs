/*
 * Holds the four segments of an address as strings for XIPAddressTextBox to bind to. Each setter
 * stores the value and then calls OnPropertyChanged. Any string is accepted: nothing limits a
 * segment to digits or to 0..255.
 */
namespace XWin10.Common
{
    /// <summary>
    /// XIPAddressTextBox 的四段地址
    /// </summary>
    public class IpAddressViewModel : XBaseViewModel
    {
        private string part1;
        private string part2;
        private string part3;
        private string part4;

        public string Part1 { get { return part1; } set { part1 = value; OnPropertyChanged(); } }
        public string Part2 { get { return part2; } set { part2 = value; OnPropertyChanged(); } }
        public string Part3 { get { return part3; } set { part3 = value; OnPropertyChanged(); } }
        public string Part4 { get { return part4; } set { part4 = value; OnPropertyChanged(); } }
    }
}
