/*
 * Normalises header names to the canonical spellings of HTTPAttribute and converts attribute lines
 * between bytes and a name-value dictionary. FromBytes parses one "name: value" line into the
 * dictionary under its normalised name. ToBytes writes a whole dictionary as such lines, followed
 * by the empty line that ends a header block, which is the layout Mime reads back.
 * FormatProperties renames the keys of an existing dictionary in place.
 */
using System;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Seldelio.Comm.intern.Http
{
    public static class HTTPAttributeManager
    {
        // Separates attribute name and value
        private const byte ATTRIBUTE_ASSIGNMENT_CHARACTER = 0x3A;

        // Space
        private const byte SP_BYTE = 0x20;

        // Carriage return
        private const byte CR_BYTE = 0x0D;

        // Line feed
        private const byte LF_BYTE = 0x0A;

        /// <summary>
        /// Iterates over a copy because keys are removed from and added to the original, which
        /// would break an enumeration of it. Unknown keys stay as they are. If two spellings of one
        /// name are present, such as "HOST" and "Host", the value from the non-canonical spelling
        /// ends up under "Host".
        /// </summary>
        public static void FormatProperties(IDictionary<string, string> properties)
        {
            IDictionary<string, string> tempMap = new Dictionary<string, string>(properties);
            foreach (KeyValuePair<string, string> entry in tempMap)
            {
                string key = entry.Key;
                if (key != null && !"".Equals(key))
                {
                    string newKey = FormatPropertyKey(key);
                    if (!newKey.Equals(key))
                    {
                        properties.Remove(key);
                        properties[newKey] = entry.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Compares the key with each known name, ignoring case under the invariant culture, and
        /// returns the canonical spelling of the first match, so "content-type" gives
        /// "Content-Type". An unknown key is returned unchanged, so custom headers keep their
        /// spelling.
        /// </summary>
        private static string FormatPropertyKey(string key)
        {
            if (Element.HTTPAttribute.HOST.GetAttribute().Equals(key, StringComparison.InvariantCultureIgnoreCase))
            {
                return Element.HTTPAttribute.HOST.GetAttribute();
            }
            if (Element.HTTPAttribute.SERVER.GetAttribute().Equals(key, StringComparison.InvariantCultureIgnoreCase))
            {
                return Element.HTTPAttribute.SERVER.GetAttribute();
            }
            if (Element.HTTPAttribute.REFERER.GetAttribute().Equals(key, StringComparison.InvariantCultureIgnoreCase))
            {
                return Element.HTTPAttribute.REFERER.GetAttribute();
            }
            if (Element.HTTPAttribute.USER_AGENT.GetAttribute().Equals(key, StringComparison.InvariantCultureIgnoreCase))
            {
                return Element.HTTPAttribute.USER_AGENT.GetAttribute();
            }
            if (Element.HTTPAttribute.LOCATION.GetAttribute().Equals(key, StringComparison.InvariantCultureIgnoreCase))
            {
                return Element.HTTPAttribute.LOCATION.GetAttribute();
            }
            if (Element.HTTPAttribute.CACHE_CONTROL.GetAttribute().Equals(key, StringComparison.InvariantCultureIgnoreCase))
            {
                return Element.HTTPAttribute.CACHE_CONTROL.GetAttribute();
            }
            if (Element.HTTPAttribute.COOKIE.GetAttribute().Equals(key, StringComparison.InvariantCultureIgnoreCase))
            {
                return Element.HTTPAttribute.COOKIE.GetAttribute();
            }
            if (Element.HTTPAttribute.SET_COOKIE.GetAttribute().Equals(key, StringComparison.InvariantCultureIgnoreCase))
            {
                return Element.HTTPAttribute.SET_COOKIE.GetAttribute();
            }
            if (Element.HTTPAttribute.ACCEPT_LANGUAGE.GetAttribute().Equals(key, StringComparison.InvariantCultureIgnoreCase))
            {
                return Element.HTTPAttribute.ACCEPT_LANGUAGE.GetAttribute();
            }
            if (Element.HTTPAttribute.MAN.GetAttribute().Equals(key, StringComparison.InvariantCultureIgnoreCase))
            {
                return Element.HTTPAttribute.MAN.GetAttribute();
            }
            if (Element.HTTPAttribute.MX.GetAttribute().Equals(key, StringComparison.InvariantCultureIgnoreCase))
            {
                return Element.HTTPAttribute.MX.GetAttribute();
            }
            if (Element.HTTPAttribute.ST.GetAttribute().Equals(key, StringComparison.InvariantCultureIgnoreCase))
            {
                return Element.HTTPAttribute.ST.GetAttribute();
            }
            if (Element.HTTPAttribute.EXT.GetAttribute().Equals(key, StringComparison.InvariantCultureIgnoreCase))
            {
                return Element.HTTPAttribute.EXT.GetAttribute();
            }
            if (Element.HTTPAttribute.USN.GetAttribute().Equals(key, StringComparison.InvariantCultureIgnoreCase))
            {
                return Element.HTTPAttribute.USN.GetAttribute();
            }
            if (Element.HTTPAttribute.CONTENT_TYPE.GetAttribute().Equals(key, StringComparison.InvariantCultureIgnoreCase))
            {
                return Element.HTTPAttribute.CONTENT_TYPE.GetAttribute();
            }
            if (Element.HTTPAttribute.CONTENT_LENGTH.GetAttribute().Equals(key, StringComparison.InvariantCultureIgnoreCase))
            {
                return Element.HTTPAttribute.CONTENT_LENGTH.GetAttribute();
            }
            if (Element.HTTPAttribute.CONTENT_ID.GetAttribute().Equals(key, StringComparison.InvariantCultureIgnoreCase))
            {
                return Element.HTTPAttribute.CONTENT_ID.GetAttribute();
            }
            if (Element.HTTPAttribute.CONNECTION.GetAttribute().Equals(key, StringComparison.InvariantCultureIgnoreCase))
            {
                return Element.HTTPAttribute.CONNECTION.GetAttribute();
            }
            return key;
        }

        public static void FromBytes(IDictionary<string, string> properties, byte[] bytes)
        {
            // Scans for the first colon from index 1 up to the byte before the last, so a line
            // needs at least one key byte and one byte after the colon. A line with no such colon
            // adds nothing. Only the first colon splits, so "Host: a:80" gives key Host and value
            // "a:80".
            for (int i = bytes.Length - 1, j = 1; j < i; j++)
            {
                if (bytes[j] == ATTRIBUTE_ASSIGNMENT_CHARACTER)
                {
                    byte[] keyBytes = new byte[j];
                    Array.Copy(bytes, 0, keyBytes, 0, j);
                    // The value runs from just after the colon through the last byte, i - j bytes
                    // in all.
                    byte[] valueBytes = new byte[i - j];
                    Array.Copy(bytes, j + 1, valueBytes, 0, valueBytes.Length);

                    // Both parts are trimmed, which also removes a trailing CR or LF left on the
                    // line.
                    string key = System.Text.Encoding.UTF8.GetString(keyBytes).Trim();
                    string value = System.Text.Encoding.UTF8.GetString(valueBytes).Trim();
                    // An existing entry with the same normalised name is replaced.
                    properties[FormatPropertyKey(key)] = value;
                    break;
                }
            }
        }

        /// <summary>
        /// Each entry becomes "key: value" CRLF, in enumeration order. The closing CRLF makes the
        /// empty line a reader uses to find the end of the attributes, so an empty dictionary still
        /// yields one CRLF.
        /// </summary>
        public static byte[] ToBytes(IDictionary<string, string> properties)
        {
            ByteBuffer byteBuffer = new ByteBuffer();
            foreach (KeyValuePair<string, string> entry in properties)
            {
                byte[] keyBytes = System.Text.Encoding.UTF8.GetBytes(entry.Key);
                byte[] valueBytes = System.Text.Encoding.UTF8.GetBytes(entry.Value);
                byteBuffer.AddBytes(keyBytes);
                byteBuffer.AddBytes(new byte[] { ATTRIBUTE_ASSIGNMENT_CHARACTER, SP_BYTE });
                byteBuffer.AddBytes(valueBytes);
                byteBuffer.AddBytes(new byte[] { CR_BYTE, LF_BYTE });
            }
            byteBuffer.AddBytes(new byte[] { CR_BYTE, LF_BYTE });
            return byteBuffer.GetBytes();
        }
    }
}
