// Reads a level file's text line by line; ReadLine returns null at the end, as StringReader does.
using System;
using System.IO;

public class FastStringReader : IDisposable
{
    private StringReader _reader;

    public FastStringReader(string text)
    {
        _reader = new StringReader(text ?? string.Empty);
    }

    public string ReadLine()
    {
        return _reader == null ? null : _reader.ReadLine();
    }

    public void Dispose()
    {
        if (_reader != null)
            _reader.Dispose();
        _reader = null;
    }
}
