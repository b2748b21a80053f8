/*
 * Reads a fixed-width text load file, picked in an open dialog, into a Load. Each log record
 * becomes a ScaleLog, and the trailer record, a line starting with '3', fills the Header that
 * every log shares. Import does all of this in one pass: it adds logs as it reads them, stops at
 * the first trailer and parses that same line after the loop. After a trailer of at least 150
 * characters it forces the volume method to "S", recalculates the volumes of the logs read and,
 * when the trailer carries an Alberta flag, shows a notice. Import returns the Load only once
 * _hasError has been cleared by that trailer parse, and null while it is still true.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using Microsoft.Win32;
using Ixrerex.Model;
using Ixrerex.ViewModel;
using MessageBox = Xceed.Wpf.Toolkit.MessageBox;

namespace Ixrerex.Utils
{
    /// <summary>
    /// Holds its parse state in fields, so the result of Import comes from _load and _hasError
    /// rather than from locals.
    /// </summary>
    class ImportLoad
    {
        /// <summary>
        /// The Load being built by Import; it is replaced each time a file is opened.
        /// </summary>
        private Load _load;
        /// <summary>
        /// Starts true and is set false only at the end of a complete trailer parse; Import returns
        /// _load when it is false and null when it is true.
        /// </summary>
        private bool _hasError = true;

        public Load Import(string initialDirectory = null)
        {
            var openFileDialog = new OpenFileDialog();
            if (String.IsNullOrEmpty(initialDirectory))
            {
                openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            else
            {
                openFileDialog.InitialDirectory = initialDirectory;
            }
            openFileDialog.Multiselect = false;
            openFileDialog.Filter = Properties.Resources.TxtFilter;
            openFileDialog.Title = Properties.Resources.TitleFileOpenImportLoad;

            // Set from the trailer while the file is open, but acted on only after the reader has
            // been closed.
            var alberta = false;

            // ShowDialog returns a nullable bool, so comparing with true treats both cancel and
            // null as "nothing chosen".
            if (openFileDialog.ShowDialog(Application.Current.MainWindow) == true)
            {
                using (var sr = new StreamReader(openFileDialog.OpenFile()))
                {
                    // The Header is created before any log is read so each ScaleLog can reference
                    // it; the trailer later fills that same object, and all logs then see the
                    // trailer values.
                    _load = new Load();
                    _load.ScaleLogs = new ObservableCollection<ScaleLog>();
                    _load.Header = new Header();
                    _load.PathAndFile = openFileDialog.FileName;
                    string inputLine;

                    while ((inputLine = sr.ReadLine()) != null)
                    {
                        // Lines of 44 characters or fewer are ignored entirely, so a short line
                        // starting with '3' does not count as a trailer and reading continues.
                        if (inputLine.Length > 44)
                        {
                            // Breaking here leaves inputLine holding the trailer for the code
                            // after the loop; if the file ends without a trailer, inputLine is
                            // null there.
                            if (inputLine[0] == '3') // trailer record
                            {
                                break;
                            }

                            if(!inputLine.Substring(5,2).Equals("  ")) // must have species code to be valid
                            {
                                var scaleLog = new ScaleLog();
                                scaleLog.Loading = true;
                                scaleLog.LoadHeader = _load.Header;
                                // Log fields sit at fixed zero-based offsets: id 1-4, species 5-6,
                                // condition 7-8, product 9-10, top 11-13, length 14-16. Numeric
                                // fields are trimmed before conversion, while code fields go to
                                // FormatStringForLoad untrimmed.
                                scaleLog.LogId = Common.ToInt32(inputLine.Substring(1, 4).Trim());
                                scaleLog.SelectedLogSpeciesCode = Common.FormatStringForLoad(inputLine.Substring(5, 2));
                                scaleLog.SelectedLogConditionCode = Common.FormatStringForLoad(inputLine.Substring(7, 2));
                                scaleLog.SelectedLogProductCode = Common.FormatStringForLoad(inputLine.Substring(9, 2));
                                scaleLog.TopDiameter = Common.ToInt32(inputLine.Substring(11, 3).Trim());
                                scaleLog.Length = Common.ToInt32(inputLine.Substring(14, 3).Trim());
                                scaleLog.Cull1 = Common.ToInt32(inputLine.Substring(17, 3).Trim());
                                scaleLog.Cull2 = Common.ToInt32(inputLine.Substring(20, 3).Trim());
                                scaleLog.Cull3 = Common.ToInt32(inputLine.Substring(23, 3).Trim());
                                scaleLog.CullTypeId = Common.ToInt32(inputLine.Substring(26, 1).Trim());
                                scaleLog.CullMethodId = Common.ToInt32(inputLine.Substring(27, 1).Trim());
                                // Gross and cull volume are five columns each (28-32 and 33-37),
                                // butt diameter is 38-41 and the flag is 42; a line of 45
                                // characters is enough to cover all of these.
                                scaleLog.GrossVolume = Common.ToInt32(inputLine.Substring(28, 5).Trim());
                                scaleLog.CullVolume = Common.ToInt32(inputLine.Substring(33, 5).Trim());
                                scaleLog.ButtDiameter = Common.ToInt32(inputLine.Substring(38, 4).Trim());
                                scaleLog.FlagCode = Common.FormatStringForLoad(inputLine.Substring(42, 1));
                                // The load id needs offsets 43-45 and DBH sits at 46-47. Shorter
                                // lines get 0.
                                scaleLog.LoadId = inputLine.Length >= 46 ? Common.ToInt32(inputLine.Substring(43, 3).Trim()) : 0;
                                // DBH is read only when the line reaches offset 47; otherwise it
                                // is 0.
                                scaleLog.DiameterAtBreastHeight = inputLine.Length >= 48 ? Common.ToInt32(inputLine.Substring(46, 2).Trim()) : 0;
                                // Override (offset 48) is read only from lines of 50 or more
                                // characters, and actual length from 52 or more. Shorter lines get
                                // no override.
                                if (inputLine.Length > 49)
                                {
                                    scaleLog.ProductOverride = inputLine.Substring(48, 1).Equals("Y", StringComparison.InvariantCultureIgnoreCase);
                                    if (inputLine.Length >= 53)
                                    {
                                        // A line of 53 or more characters gives four digits at
                                        // 49-52; a 52-character line supplies only 49-51; a 50- or
                                        // 51-character line leaves ActualLength unassigned.
                                        scaleLog.ActualLength = Common.ToInt32(inputLine.Substring(49, 4));                                        
                                    }
                                    else if (inputLine.Length >= 52)
                                    {
                                        // 3 digits only
                                        scaleLog.ActualLength = Common.ToInt32(inputLine.Substring(49, 3));
                                    }
                                }
                                else
                                {
                                    scaleLog.ProductOverride = false;
                                }
                                // Logs are kept in file order; a line with a blank species code
                                // never reaches this point.
                                _load.ScaleLogs.Add(scaleLog);
                            }
                        }
                    }

                    // The trailer must be at least 150 characters long so that every read up to
                    // offset 148 fits. A trailer of 45-149 characters still ends the loop, but it
                    // leaves the header empty and _hasError true, so Import returns null.
                    if (inputLine != null && inputLine.Length > 149 && inputLine[0] == '3')
                    {
                        _load.Header.Licensee = Common.FormatStringForLoad(inputLine.Substring(1, 20));
                        _load.Header.MillName = Common.FormatStringForLoad(inputLine.Substring(21, 20));
                        _load.Header.Disposition = Common.FormatStringForLoad(inputLine.Substring(41, 10));
                        _load.Header.SubDisposition = Common.FormatStringForLoad(inputLine.Substring(51, 4));
                        // Mill number is seven columns (55-61); the load number that follows is
                        // five columns (66-70).
                        _load.Header.MillNumber = Common.ToInt32(inputLine.Substring(55, 7).Trim());
                        _load.Header.BlockNumber = Common.FormatStringForLoad(inputLine.Substring(62, 4));
                        _load.Header.LoadNumber = Common.ToInt32(inputLine.Substring(66, 5).Trim());
                        // Population starts at 77 because offsets 71-76 hold the two-digit-year
                        // date used below.
                        _load.Header.Population = Common.ToInt32(inputLine.Substring(77, 3).Trim());
                        _load.Header.TopDiameter = Common.ToInt32(inputLine.Substring(80, 2).Trim());
                        _load.Header.NetWeight = Common.ToInt32(inputLine.Substring(82, 6).Trim());
                        // Seven-column Tm9 number at 90-96; a longer one at 157-166 can replace it
                        // further down.
                        _load.Header.Tm9Number = Common.FormatStringForLoad(inputLine.Substring(90, 7));
                        _load.Header.SpeciesCode = Common.FormatStringForLoad(inputLine.Substring(97, 2));
                        _load.Header.ConditionCode = Common.FormatStringForLoad(inputLine.Substring(99, 2));
                        _load.Header.ProductCode = Common.FormatStringForLoad(inputLine.Substring(101, 2));
                        _load.Header.Source = Common.FormatStringForLoad(inputLine.Substring(103, 20));
                        _load.Header.MillCode = Common.FormatStringForLoad(inputLine.Substring(123, 2));
                        _load.Header.LoadId = Common.ToInt32(inputLine.Substring(125, 3).Trim());
                        _load.Header.NumTreesInLoad = Common.ToInt32(inputLine.Substring(128, 4).Trim());
                        // True only for "Y" or "y" at offset 148.
                        _load.Header.SmallSawLog = inputLine.Substring(148, 1).Equals("Y", StringComparison.InvariantCultureIgnoreCase);
                        
                        int yyyy, mm, dd;

                        // The eight-column date at 149-156 is used only when the line reaches it
                        // and all eight columns are non-blank; otherwise the short date at 71-76
                        // (yy, mm, dd) is used.
                        if (inputLine.Length < 157 || inputLine.Substring(149,8).Trim().Length != 8)
                        {
                            // A first year digit of '9' selects 1900 and anything else selects
                            // 2000, so year digits 98 give 1900 + 98 and digits 05 give 2000 + 5.
                            yyyy = inputLine[71] == '9' ? 1900 : 2000;
                            yyyy += Common.ToInt32(inputLine.Substring(71,2).Trim());
                            mm = Common.ToInt32(inputLine.Substring(73,2).Trim());
                            dd = Common.ToInt32(inputLine.Substring(75,2).Trim());

                        }
                        else
                        {
                            // The long form is read as four year digits, then two for the month
                            // and two for the day.
                            yyyy = Common.ToInt32(inputLine.Substring(149, 4).Trim());
                            mm = Common.ToInt32(inputLine.Substring(153, 2).Trim());
                            dd = Common.ToInt32(inputLine.Substring(155, 2).Trim());
                        }
                        // Every part is zero-padded, so month 3 and day 7 become "03" and "07".
                        _load.Header.DateWeighed = $"{yyyy:0000}-{mm:00}-{dd:00}";

                        // A length over 166 means columns 157-166 exist; if they are blank, the
                        // seven-column value read above stays.
                        if (inputLine.Length > 166 && inputLine.Substring(157, 10).Trim()!= "")
                        {
                            _load.Header.Tm9Number = Common.FormatStringForLoad(inputLine.Substring(157, 10));
                        }
                        
                        // get alberta stuff
                        if (inputLine.Length > 167 && string.Compare("A", Common.FormatStringForLoad(inputLine.Substring(167, 1)), StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            // Only an 'A', in either case, at offset 167 sets this. It changes no
                            // parsing, only whether the notice appears after the file is closed.
                            alberta = true;
                        }
                        // set to smalian
                        _load.Header.VolumeCalMethod = "S";
                        
                        // recalculate volumes using smalian
                        Calculation.RecalculateSmalianVolumes(_load.ScaleLogs);

                        // These trailing fields are read only when the line holds the whole field.
                        // A load number at 168-173 replaces the five-digit one from 66-70.
                        if (inputLine.Length > 173)
                        {
                            // Read only when the full span 168-173 is present; the value replaces
                            // the five-digit load number from 66-70.
                            _load.Header.LoadNumber = Common.ToInt32(inputLine.Substring(168, 6).Trim());
                        }
                        if (inputLine.Length > 193)
                        {
                            // Scaler name is the 20 columns 174-193.
                            _load.Header.ScalerName = Common.FormatStringForLoad(inputLine.Substring(174, 20));
                        }
                        if (inputLine.Length > 199)
                        {
                            // Scaler permit is the six columns 194-199.
                            _load.Header.ScalerPermit = Common.FormatStringForLoad(inputLine.Substring(194, 6));
                        }

                        // True only when offset 200 holds "1"; lines shorter than 201 characters
                        // give false.
                        _load.Header.TrimAllowance = (inputLine.Length >= 201 && inputLine.Substring(200, 1).Equals("1"));
                        // Reached only after every trailer field has been read. Import has no
                        // catch, so an exception thrown while reading propagates to the caller
                        // instead of returning null.
                        _hasError = false;
                    }
                }
                // The notice comes after the using block, so the file is already closed while the
                // message box is open.
                if (_hasError == false)
                {
                    if (alberta)
                    {
                        MessageBox.Show(Application.Current.MainWindow, Properties.Resources.CovertedToSmalian, Properties.Resources.AlbertaCubicMeterRuleDetected, MessageBoxButton.OK);
                    }
                }
            }
            if (_hasError == false)
            {
                return _load;
            }
            else
            {
                return null;
            }
        }
    }
}
