/*
 * Reads a load in the CSV layout that SaveAsCsv writes: a row of 23 header captions, a row of 23
 * header values, two skipped rows, then one row per log. OpenNoDialog reads a given file path and
 * OpenUsingDialog a file chosen in an open dialog. Both create an empty Load with a new Header and
 * hand it to ReadCsv through the matching OpenLoad overload. ReadCsv fills the Load in place; any
 * exception is shown in a message box and the partly filled Load is dropped by returning null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using Microsoft.Win32;
using Ixrerex.Model;
using Ixrerex.ViewModel;
using MessageBox = Xceed.Wpf.Toolkit.MessageBox;

namespace Ixrerex.Utils
{
    class OpenCsvLoad
    {
        /// <summary>
        /// The argument is used as the file path itself, both for PathAndFile and for the reader.
        /// </summary>
        public Load OpenNoDialog(string initialDirectory)
        {
            var load = new Load();
            load.ScaleLogs = new ObservableCollection<ScaleLog>();
            load.Header = new Header();
            // PathAndFile is set before reading so that ReadCsv can put the file name into its
            // format error.
            load.PathAndFile = initialDirectory;
                  
            try
            {
                OpenLoad(load, initialDirectory);
            }
            catch(Exception e)
            {
                MessageBox.Show(Application.Current.MainWindow, e.Message, Properties.Resources.ErrorReadingFile, MessageBoxButton.OK, MessageBoxImage.Error);
                return null;    
            }
            return load;
        }

        public Load OpenUsingDialog(string initialDirectory = null)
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

            // Falls back to the Personal folder when a caller's directory no longer exists.
            if (!Directory.Exists(openFileDialog.InitialDirectory))
            {
                openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            openFileDialog.Multiselect = false;
            openFileDialog.Filter = Properties.Resources.CsvFileFilter;
            openFileDialog.Title = Properties.Resources.TitleFileOpenLoad;

            // A cancelled dialog returns null before any Load is created.
            if (openFileDialog.ShowDialog(Application.Current.MainWindow) != true)
            {
                return null;
            }

            var load = new Load();
            load.ScaleLogs = new ObservableCollection<ScaleLog>();
            load.Header = new Header();
            load.PathAndFile = openFileDialog.FileName;

            try
            {
                OpenLoad(load, openFileDialog.OpenFile());
            }
            catch (Exception e)
            {
                MessageBox.Show(Application.Current.MainWindow, e.Message, Properties.Resources.ErrorReadingFile, MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }

            return load;
        }

        /// <summary>
        /// The using block disposes the reader even when ReadCsv throws, and the exception still
        /// reaches the caller's catch.
        /// </summary>
        private static void OpenLoad(Load load, string path)
        {
            using (var reader = new CsvFileReader(path, EmptyLineBehavior.NoColumns))
            {
                ReadCsv(load, reader);
            }
        }

        private static void OpenLoad(Load load, Stream fileStream)
        {
            using (var reader = new CsvFileReader(fileStream, EmptyLineBehavior.NoColumns))
            {
                ReadCsv(load, reader);
            }
        }

        /// <summary>
        /// Returns null or empty input unchanged, and shortens only strings longer than the limit:
        /// "ABCDEF" with limit 4 gives "ABCD".
        /// </summary>
        private static String TruncateString(string inputStr, int maxLength)
        {
            if (!String.IsNullOrEmpty(inputStr))
            {
                if (inputStr.Length > maxLength)
                {
                    return inputStr.Substring(0,maxLength);
                }
            }
            return inputStr;
        }

        private static void ReadCsv(Load load, CsvFileReader reader)
        {
            var row = new List<string>();
            
            // Only the number of fields in the caption row is checked; the caption text is not
            // compared.
            reader.ReadRow(row);

            if (row.Count != 23)
            {
                throw new InvalidDataException(string.Format("{0} {1}", load.PathAndFile,  Properties.Resources.IncorrectFormat));
            }

            // The second row must also have exactly 23 fields, the header values in the order
            // SaveCsv writes them.
            reader.ReadRow(row);

            if (row.Count != 23)
            {
                throw new InvalidDataException(string.Format("{0} {1}", load.PathAndFile, Properties.Resources.IncorrectFormat));
            }

            // Each text value is cleaned by FormatStringForLoad, then cut to that field's limit
            // from Common so it cannot exceed the header field's length.
            load.Header.Licensee = TruncateString(Common.FormatStringForLoad(row[0]), Common.LicenseeMaxLen);
            load.Header.MillName = TruncateString(Common.FormatStringForLoad(row[1]), Common.MillNameMaxLen);
            load.Header.MillNumber = Common.ToInt32(row[2]);
            load.Header.Disposition = TruncateString(Common.FormatStringForLoad(row[3]), Common.DispositionMaxLen);
            load.Header.SubDisposition = TruncateString(Common.FormatStringForLoad(row[4]), Common.SubDispositionMaxLen);
            load.Header.Source = TruncateString(Common.FormatStringForLoad(row[5]), Common.SourceMaxLen);
            load.Header.LoadNumber = Common.ToInt32(row[6]);
            load.Header.DateWeighed = TruncateString(Common.FormatStringForLoad(row[7]), Common.DateWeighedMaxLen);
            load.Header.Population = Common.ToInt32(row[8]);
            load.Header.TopDiameter = Common.ToInt32(row[9]);
            load.Header.NetWeight = Common.ToInt32(row[10]);
            load.Header.Tm9Number = TruncateString(Common.FormatStringForLoad(row[11]), Common.Tm9NumberMaxLen);
            load.Header.SpeciesCode = TruncateString(Common.FormatStringForLoad(row[12]), Common.SpeciesCodeMaxLen);
            load.Header.ConditionCode = TruncateString(Common.FormatStringForLoad(row[13]), Common.ConditionCodeMaxLen);
            load.Header.ProductCode = TruncateString(Common.FormatStringForLoad(row[14]), Common.ProductCodeMaxLen);
            load.Header.LogLength = Common.ToInt32(row[15]);
            load.Header.BlockNumber = TruncateString(Common.FormatStringForLoad(row[16]), Common.BlockNumberMaxLen);
            load.Header.NumTreesInLoad = Common.ToInt32(row[17]);
            load.Header.MillCode = TruncateString(Common.FormatStringForLoad(row[18]), Common.MillCodeMaxLen);
            load.Header.ScalerName = TruncateString(Common.FormatStringForLoad(row[19]), Common.ScalerNameMaxLen);
            load.Header.ScalerPermit = TruncateString(Common.FormatStringForLoad(row[20]), Common.ScalerPermitMaxLen);
            // Any non-empty value other than "N" in either case counts as true, so "Y" and "1"
            // give true while "" and "n" give false.
            load.Header.SmallSawLog = (!String.IsNullOrEmpty(row[21]) && !row[21].Equals("N", StringComparison.InvariantCultureIgnoreCase));
            load.Header.TrimAllowance = (!String.IsNullOrEmpty(row[22]) && !row[22].Equals("N", StringComparison.InvariantCultureIgnoreCase));

            // skip next two
            reader.ReadRow(row);
            // These are the blank row and the log caption row written by SaveCsv; their contents
            // are not checked.
            reader.ReadRow(row);

            // Each remaining row becomes a log. Fields 0-16 are indexed directly, so a row with
            // fewer than 17 fields throws and the caller discards the whole load.
            while (reader.ReadRow(row))
            {
                var scaleLog = new ScaleLog();
                scaleLog.Loading = true;
                // Every log points at the same Header instance that was filled above.
                scaleLog.LoadHeader = load.Header;
                scaleLog.LogId = Common.ToInt32(row[0]);
                scaleLog.SelectedLogSpeciesCode = Common.FormatStringForLoad(row[1]);
                scaleLog.SelectedLogConditionCode = Common.FormatStringForLoad(row[2]);
                scaleLog.SelectedLogProductCode = Common.FormatStringForLoad(row[3]);
                scaleLog.ButtDiameter = Common.ToInt32(row[4]);
                scaleLog.TopDiameter = Common.ToInt32(row[5]);
                // The header's trim allowance decides whether column 6 holds the actual length or
                // the length, mirroring SaveCsv; the other property is left unassigned.
                if (load.Header.TrimAllowance)
                {
                    scaleLog.ActualLength = Common.ToInt32(row[6]);
                }
                else
                {
                    scaleLog.Length = Common.ToInt32(row[6]);
                }
                scaleLog.GrossVolume = Common.ToInt32(row[7]);
                scaleLog.CullTypeId = Common.ToInt32(row[8]);
                scaleLog.CullMethodId = Common.ToInt32(row[9]);
                scaleLog.Cull1 = Common.ToInt32(row[10]);
                scaleLog.Cull2 = Common.ToInt32(row[11]);
                scaleLog.Cull3 = Common.ToInt32(row[12]);
                scaleLog.CullVolume = Common.ToInt32(row[13]);
                scaleLog.FlagCode = Common.FormatStringForLoad(row[14]);
                scaleLog.DiameterAtBreastHeight = Common.ToInt32(row[15]);
                // Same rule as the header flags: anything non-empty other than "N" sets the
                // override.
                scaleLog.ProductOverride = (!String.IsNullOrEmpty(row[16]) && !row[16].Equals("N", StringComparison.InvariantCultureIgnoreCase));

                load.ScaleLogs.Add(scaleLog);
            }
        }
    }
}
