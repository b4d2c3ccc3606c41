/*
 * Shows a window of regional number, currency, time and date format settings, and previews them.
 * Every handler that touches storage builds the same list of 28 input controls and hands it to
 * GlobalConfig. The constructor fills the controls through Init, Reset clears them, and Save and
 * Apply persist them. Apply also rebuilds two NumberFormatInfo objects and shows sample previews.
 * Selection and text change handlers turn the Apply button back on.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using XWin10.Common;

namespace XWin10 {
    public partial class SetupAreaOtherWindow : Window {
        /// <summary>
        /// Fixed sample values that Apply formats with the "N" and "C" specifiers, giving the
        /// positive and negative previews.
        /// </summary>
        decimal dNumber1 = Convert.ToDecimal(123456789);
        decimal dNumber2 = Convert.ToDecimal(-123456789);
        /// <summary>
        /// Built once per window and changed in place on every Apply, so any property Apply does
        /// not set keeps its earlier value.
        /// </summary>
        System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
        System.Globalization.NumberFormatInfo mnfi = new System.Globalization.NumberFormatInfo();

        public SetupAreaOtherWindow() {
            InitializeComponent();

            List<Object> lst = new List<Object> { cbDecimalPointStyle, cbDecimalPointNumber, cbNumberGroupSymbol, cbNumberGroup, cbNegativeSign, cbNegativeSignFormat, cbDisplaysLeadingZeros, cbListDelimiter, cbMeasurementSystem, cbStandardFigures, cbUseLocalNumbers,
                                           cbMoneySymbols, cbMoneyPositiveFormat,cbMoneyNegativeFormat,cbMoneyDecimalPointStyle,cbMoneyDecimalPointNumber,cbMoneyNumberGroupSymbol,cbMoneyNumberGroup,
                                           cbShortTime,cbLongTime,cbAMSymbols, cbPMSymbols,cbShortDate,cbLongDate, tbShortYearRangeBegin, tbShortYearRangeEnd, cbFirstDayOfTheWeek, cbOrderBy};
            // Apply is disabled after Init, so any change events raised while Init fills the
            // controls do not leave it enabled.
            GlobalConfig.Init(lst, false);
            btnApply.IsEnabled = false;
            
        }
        private void btnReset_Click(object sender, RoutedEventArgs e) {
            List<Object> lst = new List<Object> { cbDecimalPointStyle, cbDecimalPointNumber, cbNumberGroupSymbol, cbNumberGroup, cbNegativeSign, cbNegativeSignFormat, cbDisplaysLeadingZeros, cbListDelimiter, cbMeasurementSystem, cbStandardFigures, cbUseLocalNumbers,
                                           cbMoneySymbols, cbMoneyPositiveFormat,cbMoneyNegativeFormat,cbMoneyDecimalPointStyle,cbMoneyDecimalPointNumber,cbMoneyNumberGroupSymbol,cbMoneyNumberGroup,
                                           cbShortTime,cbLongTime,cbAMSymbols, cbPMSymbols,cbShortDate,cbLongDate, tbShortYearRangeBegin, tbShortYearRangeEnd, cbFirstDayOfTheWeek, cbOrderBy};
            // Passes the same 28 controls that Init and Save receive, so all of them are cleared
            // together.
            GlobalConfig.Clear(lst);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e) {
            List<Object> lst = new List<Object> { cbDecimalPointStyle, cbDecimalPointNumber, cbNumberGroupSymbol, cbNumberGroup, cbNegativeSign, cbNegativeSignFormat, cbDisplaysLeadingZeros, cbListDelimiter, cbMeasurementSystem, cbStandardFigures, cbUseLocalNumbers,
                                           cbMoneySymbols, cbMoneyPositiveFormat,cbMoneyNegativeFormat,cbMoneyDecimalPointStyle,cbMoneyDecimalPointNumber,cbMoneyNumberGroupSymbol,cbMoneyNumberGroup,
                                           cbShortTime,cbLongTime,cbAMSymbols, cbPMSymbols,cbShortDate,cbLongDate, tbShortYearRangeBegin, tbShortYearRangeEnd, cbFirstDayOfTheWeek, cbOrderBy};
            // Calls ToString on both Title and Tag, so the window's Tag must be set before the
            // user clicks Save or Apply.
            GlobalConfig.Save(lst, Title.ToString(), this.Tag.ToString(),false);
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        private void btnApply_Click(object sender, RoutedEventArgs e) {
            List<Object> lst = new List<Object> { cbDecimalPointStyle, cbDecimalPointNumber, cbNumberGroupSymbol, cbNumberGroup, cbNegativeSign, cbNegativeSignFormat, cbDisplaysLeadingZeros, cbListDelimiter, cbMeasurementSystem, cbStandardFigures, cbUseLocalNumbers,
                                           cbMoneySymbols, cbMoneyPositiveFormat,cbMoneyNegativeFormat,cbMoneyDecimalPointStyle,cbMoneyDecimalPointNumber,cbMoneyNumberGroupSymbol,cbMoneyNumberGroup,
                                           cbShortTime,cbLongTime,cbAMSymbols, cbPMSymbols,cbShortDate,cbLongDate, tbShortYearRangeBegin, tbShortYearRangeEnd, cbFirstDayOfTheWeek, cbOrderBy};
            // Persists first; every step below only builds the previews.
            GlobalConfig.Save(lst, Title.ToString(), this.Tag.ToString(), false);

            //Regional Format - standard
            //Symbol
            ComboBoxItem dps = cbDecimalPointStyle.SelectedItem as ComboBoxItem;
            nfi.NumberDecimalSeparator = dps.Content.ToString();

            //Minimum Number
            ComboBoxItem dpn = cbDecimalPointNumber.SelectedItem as ComboBoxItem;
            // int.Parse means each item of this list must be a plain integer such as "2".
            nfi.NumberDecimalDigits = int.Parse(dpn.Content.ToString());

            // Number Group
            String strns = (cbNumberGroupSymbol.SelectedItem as ComboBoxItem).Content.ToString();
            nfi.NumberGroupSeparator = strns;
            // Rewrites the item labels so the grouping examples show the chosen separator, e.g.
            // "123,456,789" becomes "123.456.789" once "." is chosen.
            for (int i = 0; i < cbNumberGroup.Items.Count; i++) {
                String str = ((ComboBoxItem)cbNumberGroup.Items[i]).Content.ToString();
                ((ComboBoxItem)cbNumberGroup.Items[i]).Content = str.Replace(",", strns).Replace(".", strns).Replace("'", strns);
            }
            int nsg = cbNumberGroup.SelectedIndex;
            // The item order must match these size arrays. Traced for 123456789: {0} gives
            // 123456789, {3,3,3} gives 123,456,789, {3,0} gives 123456,789 and {3,2,2} gives
            // 12,34,56,789, since the last size repeats. A SelectedIndex outside 0 to 3 keeps the
            // previous sizes.
            switch (nsg) {
                case 0: int[] iarray1 = { 0 }; nfi.NumberGroupSizes = iarray1; break;
                case 1: int[] iarray2 = { 3, 3, 3 }; nfi.NumberGroupSizes = iarray2; break;
                case 2: int[] iarray3 = { 3, 0 }; nfi.NumberGroupSizes = iarray3; break;
                case 3: int[] iarray4 = { 3, 2, 2 }; nfi.NumberGroupSizes = iarray4; break;
            }
            //Negative Number
            
            //Negative Sign
            ComboBoxItem nsn = cbNegativeSign.SelectedItem as ComboBoxItem;
            nfi.NegativeSign = nsn.Content.ToString();
            
            //Negative  Number Format
            nfi.NumberNegativePattern = cbNegativeSignFormat.SelectedIndex;



            //Regional Format - Money
            if (cbMoneySymbols != null) {
                // The chosen currency symbol is also written into the labels of both currency
                // format lists below, so their examples show that symbol.
                String s = (cbMoneySymbols.SelectedItem as ComboBoxItem).Content.ToString();
                mnfi.CurrencySymbol = s;
                //Money Symbol's Format for +,- number
                for (int i = 0; i < cbMoneyPositiveFormat.Items.Count; i++) {
                    String str = ((ComboBoxItem)cbMoneyPositiveFormat.Items[i]).Content.ToString();
                    ((ComboBoxItem)cbMoneyPositiveFormat.Items[i]).Content = str.Replace("￥", s).Replace("$", s).Replace("€", s);
                }
                for (int i = 0; i < cbMoneyNegativeFormat.Items.Count; i++) {
                    String str = ((ComboBoxItem)cbMoneyNegativeFormat.Items[i]).Content.ToString();
                    ((ComboBoxItem)cbMoneyNegativeFormat.Items[i]).Content = str.Replace("￥", s).Replace("$", s).Replace("€", s);
                }

            }
            // Like the number pattern, these indexes map straight onto the .NET currency pattern
            // numbers: 0 to 3 for positive and 0 to 16 for negative.
            mnfi.CurrencyPositivePattern = cbMoneyPositiveFormat.SelectedIndex;
            mnfi.CurrencyNegativePattern = cbMoneyNegativeFormat.SelectedIndex;

            //Monery Decimal Symbol
            ComboBoxItem dp = cbMoneyDecimalPointStyle.SelectedItem as ComboBoxItem;
            mnfi.CurrencyDecimalSeparator = dp.Content.ToString();

            //Monery Minimum Decimal
            ComboBoxItem dn = cbMoneyDecimalPointNumber.SelectedItem as ComboBoxItem;
            mnfi.CurrencyDecimalDigits = int.Parse(dn.Content.ToString());

            //Money symbol for group
            String strgs = (cbMoneyNumberGroupSymbol.SelectedItem as ComboBoxItem).Content.ToString();
            mnfi.CurrencyGroupSeparator = strgs;
            // Relabels the currency grouping examples with the chosen separator, just as the
            // number grouping loop does.
            for (int i = 0; i < cbMoneyNumberGroup.Items.Count; i++) {
                String str = ((ComboBoxItem)cbMoneyNumberGroup.Items[i]).Content.ToString();
                ((ComboBoxItem)cbMoneyNumberGroup.Items[i]).Content = str.Replace(",", strgs).Replace(".", strgs).Replace("'", strgs);
            }

            int g = cbMoneyNumberGroup.SelectedIndex;
            // Same index-to-sizes mapping as the number grouping switch above, applied to
            // currency.
            switch (g) {
                case 0: int[] iarray1 = { 0 }; mnfi.CurrencyGroupSizes = iarray1; break;
                case 1: int[] iarray2 = { 3, 3, 3 }; mnfi.CurrencyGroupSizes = iarray2; break;
                case 2: int[] iarray3 = { 3, 0 }; mnfi.CurrencyGroupSizes = iarray3; break;
                case 3: int[] iarray4 = { 3, 2, 2 }; mnfi.CurrencyGroupSizes = iarray4; break;
            }
            // A single timestamp is taken, so all four time and date previews show the same
            // moment.
            DateTime dt = DateTime.Now;
            if (cbShortTime != null) {
                ComboBoxItem st = cbShortTime.SelectedItem as ComboBoxItem;
                if (tbShortTime != null) {
                    // The item text is used as a custom format string, e.g. "HH:mm" gives "14:05".
                    // It is applied with the current culture, not with nfi.
                    tbShortTime.Text = dt.ToString(st.Content.ToString());
                }
            }
            if (cbLongTime != null) {
                ComboBoxItem lt = cbLongTime.SelectedItem as ComboBoxItem;
                if (tbLongTime != null) {
                    tbLongTime.Text = dt.ToString(lt.Content.ToString());
                }
            }
            if (cbShortDate != null) {
                ComboBoxItem st = cbShortDate.SelectedItem as ComboBoxItem;
                if (tbShortDate != null) {
                    tbShortDate.Text = dt.ToString(st.Content.ToString());
                }
            }
            if (cbLongDate != null) {
                ComboBoxItem lt = cbLongDate.SelectedItem as ComboBoxItem;
                if (tbLongDate != null) {
                    tbLongDate.Text = dt.ToString(lt.Content.ToString());
                }
            }
            //All number
            if (tbPositiveFormat != null) {
                // "N" uses nfi's separator, digits and group sizes, e.g. "123,456,789.00" for two
                // digits with {3,3,3}.
                tbPositiveFormat.Text = dNumber1.ToString("N", nfi);
            }
            if (tbNegativeFormat != null) {
                // The negative sample also shows the chosen NegativeSign and
                // NumberNegativePattern.
                tbNegativeFormat.Text = dNumber2.ToString("N", nfi);
            }
            //Monery
            if (tbMoneyPositiveFormat != null) {
                // "C" formats through mnfi alone, so the currency symbol, separators and patterns
                // come only from the money controls.
                tbMoneyPositiveFormat.Text = dNumber1.ToString("C", mnfi);
            }
            if (tbMoneyNegativeFormat != null) {
                tbMoneyNegativeFormat.Text = dNumber2.ToString("C", mnfi);
            }
            // Disabled again until the next selection or text change.
            btnApply.IsEnabled = false;
        }
        private void SelectionChanged_Click(object sender, SelectionChangedEventArgs e) {
            // RemovedItems is empty when a list gets its first selection, so only replacing an
            // existing choice enables Apply.
            if (e.RemovedItems.Count > 0) {
                btnApply.IsEnabled = true;
            }
        }

#region Specific pages

        //Region format page
        private void btnShortYearRangeEndUp(object sender, RoutedEventArgs e) {
            // Moves both ends of the two-digit year range up by one and keeps its span, e.g.
            // 1950–2049 becomes 1951–2050. int.Parse throws if either box holds text that is not a
            // number.
            tbShortYearRangeBegin.Text = (int.Parse(tbShortYearRangeBegin.Text.Trim()) + 1).ToString();
            tbShortYearRangeEnd.Text = (int.Parse(tbShortYearRangeEnd.Text.Trim()) + 1).ToString();
        }

        private void btnShortYearRangeEndDown(object sender, RoutedEventArgs e) {
            // Moves both ends down by one, the mirror of the up button.
            tbShortYearRangeBegin.Text = (int.Parse(tbShortYearRangeBegin.Text.Trim()) - 1).ToString();
            tbShortYearRangeEnd.Text = (int.Parse(tbShortYearRangeEnd.Text.Trim()) - 1).ToString();
        }

        private void TextChanged_Click(object sender, TextChangedEventArgs e) {
            // Guards against this event firing before btnApply has been connected, such as while
            // InitializeComponent fills the text boxes.
            if (btnApply != null) {
                btnApply.IsEnabled = true;
            }
        }
        #endregion
    }
}
//End of namespace
