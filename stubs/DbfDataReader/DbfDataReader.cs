// Stand-in for the DbfDataReader package (not served): reads the records of a dBase (III/IV)
// file one by one, fields by name, with text in code page 866 (DOS Cyrillic, as KLADR ships it)
// unless the file's header names Windows-1251.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace DbfDataReader
{
    public class DbfDataReader : IDisposable
    {
        private readonly BinaryReader _file;
        private readonly Encoding _encoding;
        private readonly int _recordCount, _recordLength;
        private readonly List<(string Name, char Type, int Offset, int Length)> _fields = new();
        private readonly Dictionary<string, int> _byName = new(StringComparer.OrdinalIgnoreCase);
        private byte[] _record;
        private int _read;

        public DbfDataReader(string path)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            _file = new BinaryReader(File.OpenRead(path));
            var header = _file.ReadBytes(32);
            _recordCount = BitConverter.ToInt32(header, 4);
            int headerLength = BitConverter.ToUInt16(header, 8);
            _recordLength = BitConverter.ToUInt16(header, 10);
            // Language driver 0x57 or 0xC9 is Windows-1251; KLADR's files are DOS code page 866.
            _encoding = Encoding.GetEncoding(header[29] == 0x57 || header[29] == 0xC9 ? 1251 : 866);

            int offset = 1; // each record starts with its deletion mark
            for (var d = _file.ReadBytes(32); d.Length == 32 && d[0] != 0x0D; d = _file.ReadBytes(32))
            {
                var name = Encoding.ASCII.GetString(d, 0, 11).Split('\0')[0].Trim();
                _byName[name] = _fields.Count;
                _fields.Add((name, (char)d[11], offset, d[16]));
                offset += d[16];
            }
            _file.BaseStream.Position = headerLength;
        }

        /// <summary>Moves to the next record that is not marked deleted; false at the end.</summary>
        public bool Read()
        {
            while (_read < _recordCount)
            {
                _record = _file.ReadBytes(_recordLength);
                _read++;
                if (_record.Length < _recordLength) break;
                if (_record[0] != (byte)'*') return true;
            }
            _record = null;
            return false;
        }

        /// <summary>The value of a field of the current record: text, number, date or flag; null when blank.</summary>
        public object this[string name]
        {
            get
            {
                var f = _fields[_byName[name]];
                var text = _encoding.GetString(_record, f.Offset, f.Length).TrimEnd(' ', '\0');
                if (f.Type == 'C') return text;
                text = text.Trim();
                if (text.Length == 0) return null;
                return f.Type switch
                {
                    'N' or 'F' => decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture),
                    'D' => DateTime.ParseExact(text, "yyyyMMdd", CultureInfo.InvariantCulture),
                    'L' => "TtYy".Contains(text[0]) ? true : "FfNn".Contains(text[0]) ? false : null,
                    _ => text,
                };
            }
        }

        public void Dispose() => _file.Dispose();
    }
}
