using System;
using System.Collections.Generic;
using System.IO;

namespace Ixrerex.Utils
{
    /// <summary>
    /// Writes a CSV file one record at a time, in the form CsvFileReader reads.
    /// </summary>
    public class CsvFileWriter : CsvFileCommon, IDisposable
    {
        private readonly StreamWriter _writer;

        /// <summary>
        /// Takes over the stream and closes it on Dispose.
        /// </summary>
        public CsvFileWriter(Stream stream)
        {
            _writer = new StreamWriter(stream);
        }

        public CsvFileWriter(string path)
        {
            _writer = new StreamWriter(path);
        }

        /// <summary>
        /// Writes the columns as one line; an empty list writes an empty line. A column holding a
        /// special character, or starting or ending with a space, is quoted and its quotes doubled.
        /// </summary>
        public void WriteRow(List<string> columns)
        {
            for (var i = 0; i < columns.Count; i++)
            {
                if (i > 0)
                {
                    _writer.Write(Delimiter);
                }

                var column = columns[i];
                if (column.IndexOfAny(SpecialChars) >= 0 || column.Trim().Length != column.Length)
                {
                    var quote = Quote.ToString();
                    column = quote + column.Replace(quote, quote + quote) + quote;
                }
                _writer.Write(column);
            }
            _writer.WriteLine();
        }

        public void Dispose()
        {
            _writer.Dispose();
        }
    }
}
