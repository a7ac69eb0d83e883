using System;
using System.Collections.Generic;

namespace API_Live_Update
{
    /// <summary>
    /// Finds tags in HTML text one after another, with their attributes.
    /// </summary>
    public class HtmlParser
    {
        private readonly string _html;
        private int _pos;

        public HtmlParser(string html)
        {
            _html = html ?? "";
        }

        /// <summary>
        /// Moves to the next tag named name (any tag when name is null) and reads it; false when
        /// there is none left. Comments and closing tags are passed over.
        /// </summary>
        public bool ParseNext(string name, out HtmlTag tag)
        {
            tag = null;
            while (_pos < _html.Length)
            {
                int start = _html.IndexOf('<', _pos);
                if (start < 0)
                {
                    _pos = _html.Length;
                    return false;
                }
                _pos = start + 1;
                if (string.CompareOrdinal(_html, _pos, "!--", 0, 3) == 0)
                {
                    int endComment = _html.IndexOf("-->", _pos, StringComparison.Ordinal);
                    _pos = endComment < 0 ? _html.Length : endComment + 3;
                    continue;
                }
                if (_pos >= _html.Length || !char.IsLetter(_html[_pos]))
                    continue;

                HtmlTag found = ParseTag();
                if (name == null || found.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    tag = found;
                    return true;
                }
            }
            return false;
        }

        private HtmlTag ParseTag()
        {
            HtmlTag tag = new HtmlTag { Attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) };
            tag.Name = ReadName();
            while (_pos < _html.Length)
            {
                SkipWhiteSpace();
                if (_pos >= _html.Length)
                    break;
                char c = _html[_pos];
                if (c == '>')
                {
                    _pos++;
                    break;
                }
                if (c == '/')
                {
                    tag.TrailingSlash = true;
                    _pos++;
                    continue;
                }
                string attrName = ReadName();
                if (attrName.Length == 0)
                {
                    _pos++;
                    continue;
                }
                SkipWhiteSpace();
                string value = "";
                if (_pos < _html.Length && _html[_pos] == '=')
                {
                    _pos++;
                    SkipWhiteSpace();
                    value = ReadValue();
                }
                tag.TrailingSlash = false;
                tag.Attributes[attrName] = value;
            }
            return tag;
        }

        private string ReadName()
        {
            int start = _pos;
            while (_pos < _html.Length && !char.IsWhiteSpace(_html[_pos]) && "=/>\"'".IndexOf(_html[_pos]) < 0)
                _pos++;
            return _html.Substring(start, _pos - start);
        }

        private string ReadValue()
        {
            if (_pos >= _html.Length)
                return "";
            char quote = _html[_pos];
            if (quote == '"' || quote == '\'')
            {
                int end = _html.IndexOf(quote, _pos + 1);
                if (end < 0)
                    end = _html.Length;
                string value = _html.Substring(_pos + 1, end - _pos - 1);
                _pos = Math.Min(end + 1, _html.Length);
                return value;
            }
            int start = _pos;
            while (_pos < _html.Length && !char.IsWhiteSpace(_html[_pos]) && _html[_pos] != '>')
                _pos++;
            return _html.Substring(start, _pos - start);
        }

        private void SkipWhiteSpace()
        {
            while (_pos < _html.Length && char.IsWhiteSpace(_html[_pos]))
                _pos++;
        }
    }
}
