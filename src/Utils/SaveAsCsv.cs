/*
 * Writes a Load to CSV in the layout OpenCsvLoad reads: header captions, header values, a blank
 * row, log captions, then one row per log. Save writes to the load's stored PathAndFile, while
 * SaveAs asks for a file in a save dialog. Both reach SaveCsv through the path or the stream
 * overload of SaveToCsv. The boolean results run opposite to a success flag: false means the file
 * was written and true means it was not, which for SaveAs includes a cancelled dialog. SaveAs
 * updates PathAndFile only after a successful write.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using Microsoft.Win32;
using Ixrerex.Model;
using Xceed.Wpf.Toolkit;
using Ixrerex.ViewModel;

namespace Ixrerex.Utils
{
    class SaveAsCsv
    {
        /// <summary>
        /// No dialog; writes straight to PathAndFile and passes on SaveCsv's result, false on
        /// success.
        /// </summary>
        public bool Save(Load load)
        {
            return SaveToCsv(load, load.PathAndFile);
        }

        public bool SaveAs(Load load)
        {
            string initialDirectory;
            String defFileName;
            // An empty PathAndFile marks a load that has never been opened from or saved to a
            // file.
            if (String.IsNullOrEmpty(load.PathAndFile))
            {
                // new load
                var vml = new ViewModelLocator();
                // The user's default load folder comes from the global view model, obtained
                // through a new ViewModelLocator.
                GlobalViewModel gvm = vml.GlobalVm;

                if (String.IsNullOrEmpty(gvm.DefaultConfig.UserDefault.UserLoadFilePath))
                {
                    initialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                else
                {
                    initialDirectory = gvm.DefaultConfig.UserDefault.UserLoadFilePath;
                }
                // The default name is the upper-cased mill code, the population as four digits and
                // the load number as six: mill code "ab", population 12 and load number 345 give
                // "AB0012000345". A null mill code formats as empty text.
                defFileName = String.Format("{0}{1:0000}{2:000000}", load.Header.MillCode?.ToUpper(), load.Header.Population, load.Header.LoadNumber);
            }
            else
            {
                // A load that already has a file is offered the same folder and name, with the
                // extension changed to CsvExt, so an imported text file is suggested as a CSV
                // beside it.
                initialDirectory = Path.GetDirectoryName(Path.GetFullPath(load.PathAndFile));
                defFileName = Path.ChangeExtension(Path.GetFileName(load.PathAndFile), Properties.Resources.CsvExt);
            }
            var saveFileDialog = new SaveFileDialog
            {
                FileName = defFileName,
                InitialDirectory = initialDirectory,
                Filter = Properties.Resources.CsvFileFilter,
                Title = Properties.Resources.SaveAsFileDialogTitle
            };

            // A cancel returns true, the same as a failed write, and leaves PathAndFile unchanged.
            if (saveFileDialog.ShowDialog(Application.Current.MainWindow) !=true)
            {
                return true;
            }

            defFileName = saveFileDialog.FileName;
            initialDirectory = saveFileDialog.InitialDirectory;
            // The dialog's OpenFile supplies the stream, so the stream overload is used here
            // instead of the path one.
            var saveStatus = SaveToCsv(load, saveFileDialog.OpenFile());

            if (saveStatus)
            {
                return true;
            }

            // The dialog's FileName is a full path, and Path.Combine returns a rooted second
            // argument unchanged, so PathAndFile becomes the chosen file and later Save calls
            // write there.
            load.PathAndFile = Path.GetFullPath(Path.Combine(initialDirectory, defFileName));
            return false;
        }

        /// <summary>
        /// Used by Save; the writer is disposed when SaveCsv returns, including after a caught
        /// failure.
        /// </summary>
        private static bool SaveToCsv(Load load, string path)
        {
            using (var writer = new CsvFileWriter(path))
            {
                return SaveCsv(load, writer);
            }
        }

        /// <summary>
        /// Used by SaveAs with the stream from the save dialog; otherwise it behaves like the path
        /// overload.
        /// </summary>
        private static bool SaveToCsv(Load load, Stream fileStream)
        {
            using (var writer = new CsvFileWriter(fileStream))
            {
                return SaveCsv(load, writer);
            }
        }

        /// <summary>
        /// Any exception while building or writing rows is caught and reported only as true, with
        /// no message. Rows already written stay in the file.
        /// </summary>
        private static bool SaveCsv(Load load, CsvFileWriter writer)
        {
            try
            {
                var row = new List<string>();
                // write header row
                row.Clear();
                // Exactly 23 captions, the count ReadCsv checks for; their order must match the
                // value row below and ReadCsv's indexes.
                row.Add(Properties.Resources.CsvHeader_DispositionHolder);
                row.Add(Properties.Resources.CsvHeader_MillNameOrLocation);
                row.Add(Properties.Resources.CsvHeader_MillNo);
                row.Add(Properties.Resources.CsvHeader_Disposition);
                row.Add(Properties.Resources.CsvHeader_SubDisp);
                row.Add(Properties.Resources.CsvHeader_Source);
                row.Add(Properties.Resources.CsvHeader_LoadNo);
                row.Add(Properties.Resources.CsvHeader_DateWeighed);
                row.Add(Properties.Resources.CsvHeader_Pop);
                row.Add(Properties.Resources.CsvHeader_Top);
                row.Add(Properties.Resources.CsvHeader_NetWeight);
                row.Add(Properties.Resources.CsvHeader_Tm9Number);
                row.Add(Properties.Resources.CsvHeader_PrimarySp);
                row.Add(Properties.Resources.CsvHeader_PrimaryCd);
                row.Add(Properties.Resources.CsvHeader_PrimaryPr);
                row.Add(Properties.Resources.CsvHeader_PrimaryLength);
                row.Add(Properties.Resources.CsvHeader_Block);
                row.Add(Properties.Resources.CsvHeader_Trees);
                row.Add(Properties.Resources.CsvHeader_MillCode);
                row.Add(Properties.Resources.CsvHeader_ScalerName);
                row.Add(Properties.Resources.CsvHeader_ScalerPermit);
                row.Add(Properties.Resources.CsvHeader_SmallSawlog);
                row.Add(Properties.Resources.CsvHeader_TrimAllowance);

                writer.WriteRow(row);

                // now header values
                row.Clear();
                // Only the licensee is trimmed. Null strings become empty fields, and numbers use
                // the invariant culture so no culture-specific formatting enters the file.
                row.Add(!String.IsNullOrEmpty(load.Header.Licensee) ? load.Header.Licensee.Trim() : String.Empty);
                row.Add(load.Header.MillName ?? String.Empty);
                row.Add(load.Header.MillNumber.ToString(CultureInfo.InvariantCulture));
                row.Add(load.Header.Disposition ?? String.Empty);
                row.Add(load.Header.SubDisposition ?? String.Empty);
                row.Add(load.Header.Source ?? String.Empty);
                row.Add(load.Header.LoadNumber.ToString(CultureInfo.InvariantCulture));
                row.Add(load.Header.DateWeighed ?? String.Empty);
                row.Add(load.Header.Population.ToString(CultureInfo.InvariantCulture));
                row.Add(load.Header.TopDiameter.ToString(CultureInfo.InvariantCulture));
                row.Add(load.Header.NetWeight.ToString(CultureInfo.InvariantCulture));
                row.Add(load.Header.Tm9Number ?? String.Empty);
                row.Add(load.Header.SpeciesCode ?? String.Empty);
                row.Add(load.Header.ConditionCode ?? String.Empty);
                row.Add(load.Header.ProductCode ?? String.Empty);
                row.Add(load.Header.LogLength.ToString(CultureInfo.InvariantCulture));
                row.Add(load.Header.BlockNumber ?? String.Empty);
                row.Add(load.Header.NumTreesInLoad.ToString(CultureInfo.InvariantCulture));
                row.Add(load.Header.MillCode ?? String.Empty);
                row.Add(load.Header.ScalerName ?? String.Empty);
                row.Add(load.Header.ScalerPermit ?? String.Empty);
                // Flags are written as "Y" or "N"; ReadCsv reads anything non-empty other than "N"
                // as true, so both values read back as they were written.
                row.Add(load.Header.SmallSawLog ? "Y" : "N");
                row.Add(load.Header.TrimAllowance ? "Y" : "N");


                writer.WriteRow(row);
                // write blank row
                row.Clear();
                // An empty row, the first of the two rows ReadCsv skips.
                writer.WriteRow(row);

                // finished header

                // columns
                row.Clear();
                // Log caption row, the second skipped row; its 17 columns match the per-log values
                // written below.
                row.Add(Properties.Resources.CsvLogHeader_LogNo);
                row.Add(Properties.Resources.CsvLogHeader_Sp);
                row.Add(Properties.Resources.CsvLogHeader_Cd);
                row.Add(Properties.Resources.CsvLogHeader_Pr);
                row.Add(Properties.Resources.CsvLogHeader_Butt);
                row.Add(Properties.Resources.CsvLogHeader_Top);
                row.Add(Properties.Resources.CsvLogHeader_Length);
                row.Add(Properties.Resources.CsvLogHeader_GrossVol);
                row.Add(Properties.Resources.CsvLogHeader_CullType);
                row.Add(Properties.Resources.CsvLogHeader_CullMethod);
                row.Add(Properties.Resources.CsvLogHeader_C1);
                row.Add(Properties.Resources.CsvLogHeader_C2);
                row.Add(Properties.Resources.CsvLogHeader_C3);
                row.Add(Properties.Resources.CsvLogHeader_CullVol);
                row.Add(Properties.Resources.CsvLogHeader_Flag);
                row.Add(Properties.Resources.CsvLogHeader_Dbh);
                row.Add(Properties.Resources.CsvLogHeader_ProductOverride);

                writer.WriteRow(row);

                // write logs

                foreach (var log in load.ScaleLogs)
                {
                    row.Clear();
                    row.Add(log.LogId.ToString(CultureInfo.InvariantCulture).Trim());
                    row.Add(log.SelectedLogSpeciesCode ?? String.Empty);
                    row.Add(log.SelectedLogConditionCode ?? String.Empty);
                    row.Add(log.SelectedLogProductCode ?? String.Empty);
                    row.Add(log.ButtDiameter.ToString(CultureInfo.InvariantCulture).Trim());
                    row.Add(log.TopDiameter.ToString(CultureInfo.InvariantCulture).Trim());
                    // Mirrors ReadCsv: with trim allowance on, the length column carries
                    // ActualLength, otherwise Length.
                    if (load.Header.TrimAllowance)
                    {
                        row.Add(log.ActualLength.ToString(CultureInfo.InvariantCulture).Trim());
                    }
                    else
                    {
                        row.Add(log.Length.ToString(CultureInfo.InvariantCulture).Trim());
                    }
                    
                    row.Add(log.GrossVolume.ToString(CultureInfo.InvariantCulture).Trim());
                    row.Add(log.CullTypeId.ToString(CultureInfo.InvariantCulture).Trim());
                    row.Add(log.CullMethodId.ToString(CultureInfo.InvariantCulture).Trim());
                    row.Add(log.Cull1.ToString(CultureInfo.InvariantCulture).Trim());
                    row.Add(log.Cull2.ToString(CultureInfo.InvariantCulture).Trim());
                    row.Add(log.Cull3.ToString(CultureInfo.InvariantCulture).Trim());
                    row.Add(log.CullVolume.ToString(CultureInfo.InvariantCulture).Trim());
                    row.Add(log.FlagCode ?? String.Empty);
                    row.Add(log.DiameterAtBreastHeight.ToString(CultureInfo.InvariantCulture).Trim());
                    row.Add(log.ProductOverride ? "Y" : "N");

                    writer.WriteRow(row);
                }
                // False signals success to SaveToCsv, Save and SaveAs.
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }
    }
}
