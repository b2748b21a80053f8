using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Ixrerex.Utils
{
    /// <summary>
    /// Reads a CSV file one record at a time. A column that starts with the quote may hold the
    /// delimiter, doubled quotes and line breaks.
    /// </summary>
    public class CsvFileReader : CsvFileCommon, IDisposable
    {
        private readonly StreamReader _reader;
        private readonly EmptyLineBehavior _emptyLineBehavior;

        /// <summary>
        /// Takes over the stream and closes it on Dispose.
        /// </summary>
        public CsvFileReader(Stream stream, EmptyLineBehavior emptyLineBehavior)
        {
            _reader = new StreamReader(stream);
            _emptyLineBehavior = emptyLineBehavior;
        }

        public CsvFileReader(string path, EmptyLineBehavior emptyLineBehavior)
        {
            _reader = new StreamReader(path);
            _emptyLineBehavior = emptyLineBehavior;
        }

        /// <summary>
        /// Clears columns and fills it with the next record. Returns false at the end of the input,
        /// or at an empty line when the behavior is EndOfFile.
        /// </summary>
        public bool ReadRow(List<string> columns)
        {
            columns.Clear();

            while (IsLineBreak(_reader.Peek()))
            {
                ReadLineBreak();
                switch (_emptyLineBehavior)
                {
                    case EmptyLineBehavior.NoColumns:
                        return true;
                    case EmptyLineBehavior.EmptyColumn:
                        columns.Add(string.Empty);
                        return true;
                    case EmptyLineBehavior.EndOfFile:
                        return false;
                }
                // Ignore: go on to the next line
            }

            if (_reader.Peek() < 0)
            {
                return false;
            }

            var column = new StringBuilder();
            var isQuoted = false;
            var isColumnStarted = false;
            while (true)
            {
                var c = _reader.Peek();
                if (isQuoted)
                {
                    _reader.Read();
                    if (c < 0)
                    {
                        // the input ended inside quotes
                        isQuoted = false;
                    }
                    else if (c != Quote)
                    {
                        column.Append((char)c);
                    }
                    else if (_reader.Peek() == Quote)
                    {
                        _reader.Read();
                        column.Append(Quote);
                    }
                    else
                    {
                        isQuoted = false;
                    }
                }
                else if (c < 0 || IsLineBreak(c))
                {
                    ReadLineBreak();
                    columns.Add(column.ToString());
                    return true;
                }
                else
                {
                    _reader.Read();
                    if (c == Delimiter)
                    {
                        columns.Add(column.ToString());
                        column.Clear();
                        isColumnStarted = false;
                        continue;
                    }
                    if (c == Quote && !isColumnStarted)
                    {
                        isQuoted = true;
                    }
                    else
                    {
                        column.Append((char)c);
                    }
                    isColumnStarted = true;
                }
            }
        }

        private static bool IsLineBreak(int c)
        {
            return c == '\r' || c == '\n';
        }

        /// <summary>
        /// Reads one line break, "\r\n", "\r" or "\n", if the next character starts one.
        /// </summary>
        private void ReadLineBreak()
        {
            if (_reader.Peek() == '\r')
            {
                _reader.Read();
            }
            if (_reader.Peek() == '\n')
            {
                _reader.Read();
            }
        }

        public void Dispose()
        {
            _reader.Dispose();
        }
    }
}
