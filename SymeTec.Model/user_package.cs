using System;

namespace SymeTec.Model
{
    /// <summary>
    /// A package on sale for a major: price and the days it runs.
    /// </summary>
    [Serializable]
    public class user_package
    {
        private string _title;
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        private decimal _sell_price;
        public decimal sell_price
        {
            get { return _sell_price; }
            set { _sell_price = value; }
        }

        private int _total_days;
        public int total_days
        {
            get { return _total_days; }
            set { _total_days = value; }
        }
    }
}
