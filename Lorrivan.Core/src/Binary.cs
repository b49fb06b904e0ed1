namespace Lorrivan.Core
{
    using System;
    using System.IO;
    using System.Runtime.Remoting.Metadata.W3cXsd2001;

    /// <summary>
    /// Provides extension methods for Binary reads and writes using BinaryReader and BinaryWriter objects.
    /// </summary>
    public static class Binary
    {
        /// <summary>
        /// Writes a char array to the current stream starting at a specified position in a stream.
        /// </summary>
        /// <param name="bw">The BinaryWriter to use.</param>
        /// <param name="start">The start position in the stream.</param>
        /// <param name="p">The char array to write to the stream.</param>
        public static void WriteHex(this BinaryWriter bw, int start, char[] p)
        {
            // Every write overload seeks first, so each call writes at an absolute offset
            // regardless of where the previous write ended.
            bw.Seek(start, SeekOrigin.Begin);
            if (p != null)
            {
                // Chars are written through the writer's encoding, so the byte count can differ
                // from the char count.
                bw.Write(p);
            }
        }

        /// <summary>
        /// Writes a unsigned integer to the current stream starting at a specified position in a stream.
        /// </summary>
        /// <param name="bw">The BinaryWriter to use.</param>
        /// <param name="start">The start position in the stream.</param>
        /// <param name="p">The unsigned integer to write to the stream.</param>
        public static void WriteHex(this BinaryWriter bw, int start, uint p)
        {
            bw.Seek(start, SeekOrigin.Begin);
            // BinaryWriter writes little-endian, so 1 becomes 01 00 00 00 at start.
            bw.Write(p);
        }

        /// <summary>
        /// Writes a integer to the current stream starting at a specified position in a stream.
        /// </summary>
        /// <param name="bw">The BinaryWriter to use.</param>
        /// <param name="start">The start position in the stream.</param>
        /// <param name="p">The integer to write to the stream.</param>
        public static void WriteHex(this BinaryWriter bw, int start, int p)
        {
            bw.Seek(start, SeekOrigin.Begin);
            bw.Write(p);
        }

        /// <summary>
        /// Writes a short to the current stream starting at a specified position in a stream.
        /// </summary>
        /// <param name="bw">The BinaryWriter to use.</param>
        /// <param name="start">The start position in the stream.</param>
        /// <param name="p">The short to write to the stream.</param>
        public static void WriteHex(this BinaryWriter bw, int start, short p)
        {
            bw.Seek(start, SeekOrigin.Begin);
            bw.Write(p);
        }

        /// <summary>
        /// Writes a string (that has been parsed to a hex representation) to the current stream starting at a specified position in a stream.
        /// </summary>
        /// <param name="bw">The BinaryWriter to use.</param>
        /// <param name="start">The start position in the stream.</param>
        /// <param name="hex">The string to parse and write to the stream.</param>
        public static void WriteHex(this BinaryWriter bw, int start, string hex)
        {
            // A null string writes nothing after the seek; one that fails to parse raises an error.
            byte[] parsedArray = ParseHex(hex);
            if (parsedArray == null && hex != null)
            {
                throw new FormatException("Not an even count of hex digits: " + hex);
            }
            bw.Seek(start, SeekOrigin.Begin);
            if (parsedArray != null)
            {
                bw.Write(parsedArray);
            }
        }

        /// <summary>
        /// Writes a double to the current stream starting at a specified position in a stream.
        /// </summary>
        /// <param name="bw">The BinaryWriter to use.</param>
        /// <param name="start">The start position in the stream.</param>
        /// <param name="p">The double to write to the stream.</param>
        public static void WriteHex(this BinaryWriter bw, int start, double p)
        {
            bw.Seek(start, SeekOrigin.Begin);
            bw.Write(p);
        }

        /// <summary>
        /// Writes a boolean to the current stream starting at a specified position in a stream.
        /// </summary>
        /// <param name="bw">The BinaryWriter to use.</param>
        /// <param name="start">The start position in the stream.</param>
        /// <param name="p">The boolean to write to the stream.</param>
        public static void WriteHex(this BinaryWriter bw, int start, bool p)
        {
            bw.Seek(start, SeekOrigin.Begin);
            bw.Write(p);
        }

        /// <summary>
        /// Writes a byte array to the current stream starting at a specified position in a stream.
        /// </summary>
        /// <param name="bw">The BinaryWriter to use.</param>
        /// <param name="start">The start position in the stream.</param>
        /// <param name="p">The byte array to write to the stream.</param>
        public static void WriteHex(this BinaryWriter bw, int start, byte[] p)
        {
            bw.Seek(start, SeekOrigin.Begin);
            if (p != null)
            {
                bw.Write(p);
            }
        }

        /// <summary>
        /// Writes a string to the current stream starting at a specified position in a stream.
        /// </summary>
        /// <param name="bw">The BinaryWriter to use.</param>
        /// <param name="start">The start position in the stream.</param>
        /// <param name="p">The string to write to the stream.</param>
        public static void WriteString(this BinaryWriter bw, int start, string p)
        {
            bw.Seek(start, SeekOrigin.Begin);
            if (p != null)
            {
                // Written as raw bytes from Strings.ToByteArray, with no length prefix as
                // BinaryWriter.Write(string) would add.
                bw.Write(Strings.ToByteArray(p));
            }
        }

        /// <summary>
        /// Gets the first occurrence in the bytes based on a sequence of specified bytes to find.
        /// </summary>
        /// <param name="bytes">The bytes to search within.</param>
        /// <param name="bytesToFind">The bytes to find.</param>
        /// <returns></returns>
        public static int GetFirstOccurrence(this byte[] bytes, byte[] bytesToFind)
        {
            // Last index at which the pattern still fits; 10 bytes and a 4-byte pattern give 6.
            int availableBytes = bytes.Length - bytesToFind.Length;
            for (int i = 0; i < bytes.Length; i++)
            {
                int byteMatchingCount = 0;
                if (i > availableBytes)
                {
                    // -1 means "not found", as 0 is a match at the start.
                    return -1;
                }

                for (int j = 0; j < bytesToFind.Length; j++)
                {
                    // Each Subset call allocates a one-byte array, so the scan costs an allocation
                    // per compared byte.
                    byte x = Subset(bytes, (i + j), 1)[0];
                    byte y = Subset(bytesToFind, j, 1)[0];
                    if (x == y)
                    {
                        byteMatchingCount++;
                        //all the bytes match?
                        if (byteMatchingCount == bytesToFind.Length)
                        {
                            return i;

                        }
                    }

                }
            }
            return -1;

        }

        /// <summary>
        /// Gets the last occurrence in the bytes based on a sequence of specified bytes to find.
        /// </summary>
        /// <param name="bytes">The bytes to search within.</param>
        /// <param name="bytesToFind">The bytes to find.</param>
        /// <returns></returns>
        public static int GetLastOccurrence(this byte[] bytes, byte[] bytesToFind)
        {
            //note that only 4 byte hex values are found.
            int result = -1;
            // Only the first four bytes of bytesToFind are compared, and it throws if fewer than
            // four are given.
            int findThisNumber = BitConverter.ToInt32(bytesToFind, 0);
            for (int i = bytes.Length; i >= 0; i--)
            {
                // Every offset down to 0 is tested where four bytes still fit before the end.
                if (i + 4 <= bytes.Length)
                {
                    int candidate = BitConverter.ToInt32(bytes.Subset(i, 4), 0);
                    if (candidate == findThisNumber)
                    {
                        result = i;
                        return result;
                    }
                }

            }
            return result;
        }

        /// <summary>
        /// Parses a string to a byte array.
        /// </summary>
        /// <param name="hex">The string to parse.</param>
        /// <returns></returns>
        private static byte[] ParseHex(string hex)
        {
            try
            {
                // Accepts only an even count of hex digits; any parse failure maps to null below.
                SoapHexBinary sh = SoapHexBinary.Parse(hex);
                return sh.Value;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Writes a byte array to a filestream.
        /// </summary>
        /// <param name="fs">The filestream to write to.</param>
        /// <param name="bytesToWrite">The byte array to write to the filestream.</param>
        public static void WriteBytes(this FileStream fs, byte[] bytesToWrite)
        {
            try
            {
                if (bytesToWrite != null)
                {
                    fs.Write(bytesToWrite, 0, bytesToWrite.Length);
                }

                // The stream is closed after writing, so the caller cannot use fs again.
                fs.Close();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Reads in a the filestream starting at a specific position for a specified count and returns the byte array.
        /// </summary>
        /// <param name="fs">The filestream to read from.</param>
        /// <param name="start">The start position in the stream.</param>
        /// <param name="count">The number of bytes to read.</param>
        /// <returns></returns>
        public static byte[] ReadHex(this FileStream fs, int start, int count)
        {
            try
            {
                byte[] p = new byte[count];
                fs.Seek(start, SeekOrigin.Begin);
                // The bytes actually read are not checked; past end of file the tail of p stays
                // zero.
                fs.Read(p, 0, count);
                return p;
            }
            catch (Exception)
            {
                // Any seek or read error turns into an empty array rather than an exception.
                return new byte[0];
            }
        }

        /// <summary>
        /// Subsets the byte array starting a a specified position for a specified count.
        /// </summary>
        /// <param name="bytes">The byte array to subset.</param>
        /// <param name="start">The start position in the stream.</param>
        /// <param name="count">The number of bytes to read.</param>
        /// <returns></returns>
        public static byte[] Subset(this byte[] bytes, int start, int count)
        {
            try
            {
                //create a new array of bytes based on the length that we are to subset.
                byte[] subArray = new byte[count];
                // An out-of-range request returns count zero bytes instead of throwing.
                if ((count + start) <= bytes.Length)
                {
                    Buffer.BlockCopy(bytes, start, subArray, 0, count);
                }

                return subArray;
            }
            catch (Exception)
            {
                //someone passed in bad values
                //below assumes that the calling method always wants some bytes...
                return new byte[0];
            }
        }
    }
}
