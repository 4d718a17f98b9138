using System;

/// <summary>
/// Compresses a message with run-length encoding. The first byte is copied through unchanged,
/// followed by a 4-byte original length and then the encoded chunks. A chunk byte of 128 or more
/// means a run of (b &amp; 127) + 1 copies of the next byte. A lower byte means b + 1 literal bytes
/// follow.
/// </summary>
public static class RLE
{
    public static bool CompressMessage(byte[] input, ref byte[] output)
    {
        // The using block disposes the profiling scope on every return path below.
        using (new UnityProfileScope("Compression::CompressMessage"))
        {
            /*- RLE start -*/
            // try to compress our input with RLE
            int offset = 1; //this needs to be 1 over so we can tell from the char if the input was compressed or not
            if (input == null)
            {
                output = null;
                return false;
            }

            //dont compress if the original message is less than a packet
            var inputLength = input.Length;
            // Messages of up to 1200 bytes are left alone. Here and in the other uncompressed
            // returns, output is the same array as input, not a copy.
            if (input.Length <= 1200)
            {
                output = input;
                return false;
            }

            // The estimate is exact and sizes the output buffer, so compression is only used when
            // it makes the message strictly smaller.
            int estimatedOutputLength = GetRLEestimatedLength(input, offset);
            if (estimatedOutputLength >= inputLength)
            {
                output = input;
                return false;
            }

            RLEcompress(input, ref output, offset, estimatedOutputLength);
            /*- RLE end -*/
            return true;
        }
    }

    /* Start of RLE functions */
    public static byte[] DecompressMessage(byte[] input)
    {
        int offset = 1;
        byte[] output = null;
        RLEdecompressMessage(input, ref output, offset);
        return output;
    }

    /// <summary>
    /// This must follow RLEcompress branch for branch. RLEcompress writes into an array of exactly
    /// this size, so any mismatch overruns it or leaves stray trailing bytes. Example: after the
    /// first byte, A A A B C gives 1 + 2 (run) + 3 (count byte + B C) + 4 (length) = 10 bytes for a
    /// 6-byte input.
    /// </summary>
    private static int GetRLEestimatedLength(byte[] input, int offset)
    {
        int lengthEstimate = offset;
        int runCount = 1;
        int litteralCount = 1;
        byte previousChar = 0;

        //special case for the first char as it cant be compressed
        if (offset < input.Length)
        {
            previousChar = input[offset];
        }
        else
        {
            // Nothing follows the copied prefix, so no chunk is counted.
            lengthEstimate = input.Length;
            litteralCount = 0;
        }

        for (int i = offset + 1; i < input.Length; i++)
        {
            if (previousChar == input[i])//if this char is the same as the last char
            {
                //the run count cant be over 127 representable in 7 bits(2^7-1)
                if (runCount >= 128)
                {
                    //need to start a new run
                    lengthEstimate += 2; //this means we add our run out Char and the actual character to out expected bitstream

                    //wipe runcount
                    litteralCount = 1;
                    runCount = 1;
                }
                //if its the second run (ie a 2,2 combination) we change this from being a run to being a bitstream
                else if (litteralCount >= 2)
                {
                    //-1 to not include the character we just found, it will be caught in the runcount
                    litteralCount--;

                    // The literal chunk costs one count byte plus its bytes. The repeated byte
                    // that ended it is counted with the run instead.
                    lengthEstimate += (litteralCount + 1);//add the replacement soon to be run out char to the stream beside the litteralCount

                    // reset literal count, as not to double count the current character, also sets up first run
                    litteralCount = 1;
                    runCount = 2;
                }
                else
                {
                    // one more character in our current run
                    litteralCount = 1;
                    runCount++;
                }

            }
            else
            {
                //the literal count cant be over 127 representable in 7 bits(2^7-1)
                if (litteralCount >= 128)
                {
                    // A full literal of 128 bytes is flushed before the new byte starts the next
                    // chunk.
                    lengthEstimate += (litteralCount + 1);
                    //need to start a new run
                    //reset to initial states
                    litteralCount = 1;
                    litteralCount = 1;
                    runCount = 1;
                }
                //check the last character to see if it was part of a run
                else if (runCount >= 2)
                {
                    //if so write, out our run marker (ie it will have the lenth shifted by 128, and written as negative)
                    lengthEstimate += 2;

                    //set our reset our counters to not include the first character in the bitstream
                    runCount = 1;
                    litteralCount = 1;
                }
                else
                {
                    //add the last character to our non literal stream
                    runCount = 1;
                    litteralCount++;
                }
                previousChar = input[i];//next loop will look for the next character
            }
        }

        // deal with the last character...
        if (runCount >= 2)
        {
            //if the last character is part of a run
            lengthEstimate += 2;
        }
        else if (litteralCount >= 1)
        {
            //if the last character wasnt an repeat
            lengthEstimate += (litteralCount + 1);
        }

        // add space for the original length, so we can element out all null characters cleanly in the final output
        lengthEstimate += 4;
        return lengthEstimate;
    }
    /// <summary>
    /// compressedSize must be the value from GetRLEestimatedLength for the same input and offset.
    /// </summary>
    public static void RLEcompress(byte[] input, ref byte[] output, int offset, int compressedSize)
    {
        output = new byte[compressedSize];

        // ensure that we still write the 1 bit so we can tell if a message has been compressed or not after
        for (int i = 0; i < offset; i++)
        {
            output[i] = input[i];
        }

        // BitConverter uses the machine's byte order, so sender and receiver must share
        // endianness.
        Buffer.BlockCopy(BitConverter.GetBytes(input.Length), 0, output, offset, 4);

        /* we cant write these out straight away, because we dont know
         * How big the runs/non 0 bitstreams are going to be, so we save them
         * and write them out when we need to. */
        int outputIndex = offset + 4;//start after the length
        // litteralSectionStart always points at the first input byte of the pending literal, so
        // literals are copied straight from input.
        int litteralSectionStart = offset; //cache the starting point of our next chunk of uncompressed bits (this can be overwritten later by the run sections for efficency)
        int runCount = 1;
        int litteralCount = 1;
        byte previousChar = 0;

        //special case for the first char as it cant be compressed
        if (offset < input.Length)
            previousChar = input[offset];
        else
            litteralCount = 0;

        for (int i = offset + 1; i < input.Length; i++)
        {
            if (previousChar == input[i])//if this char is the same as the last char
            {
                //the run count cant be over 127 representable in 7 bits(2^7-1)
                if (runCount >= 128)
                {
                    //need to start a new run
                    //output the current run count
                    output[outputIndex++] = (byte)((runCount - 1) | 128);
                    output[outputIndex++] = previousChar;

                    //override the last litteral section start as we have finished the litteral section, this will ensure the next batch of non overlapping characters are written out in one go
                    litteralSectionStart = i;

                    //wipe runcount
                    litteralCount = 1;
                    runCount = 1;
                }
                //if its the second run (ie a 2,2 combination) we change this from being a run to being a bitstream
                else if (litteralCount >= 2)
                {

                    // The last literal byte equals input[i] and becomes the first byte of the new
                    // run of 2.
                    litteralCount--; //this is to make sure we dont write out the last character of the literal stream that is actually the first of our run

                    //output the length of the literal stream run
                    output[outputIndex++] = (byte)(litteralCount - 1);

                    //copy the bitstream straight out without modification, this is much faster than writing each character out at a time
                    for (; litteralCount > 0; litteralCount--)
                    {
                        output[outputIndex++] = input[litteralSectionStart++];
                    }

                    // reset literal count, as not to double count the current character, also sets up first run
                    litteralCount = 1;
                    runCount = 2;
                }
                else
                {
                    // one more character in our current run
                    litteralCount = 1;
                    runCount++;
                }

            }
            else
            {
                //the literal count cant be over 127 representable in 7 bits(2^7-1)
                if (litteralCount >= 128)
                {
                    //output our literal count
                    output[outputIndex++] = (byte)(litteralCount - 1);

                    //write out our bitsream
                    //write out the full stream as there isnt any inefficencies as its just written out again by the next run.
                    for (; litteralCount > 0; litteralCount--)
                    {
                        output[outputIndex++] = input[litteralSectionStart++];
                    }

                    //need to start a new run
                    //reset to initial states
                    litteralCount = 1;
                    runCount = 1;
                }
                //check the last character to see if it was part of a run
                else if (runCount >= 2)
                {
                    //if so write, out our run marker (ie it will have the lenth shifted by 128, and written as negative)
                    output[outputIndex++] = (byte)(runCount - 1 | 128);
                    output[outputIndex++] = previousChar;

                    //override the last litteral section start as we have finished the litteral section, this will ensure the next batch of non overlapping characters are written out in one go
                    litteralSectionStart = i;

                    //set our reset our counters to not include the first character in the bitstream
                    runCount = 1;
                    litteralCount = 1;
                }
                else
                {
                    //add the last character to our non literal stream
                    runCount = 1;
                    litteralCount++;
                }
                previousChar = input[i];//next loop will look for the next character
            }
        }

        // deal with the last character...
        if (runCount >= 2)
        {
            //if the last character is part of a run
            output[outputIndex++] = (byte)(runCount - 1 | 128);
            output[outputIndex++] = previousChar;
        }
        else if (litteralCount >= 1)
        {
            //if the last character wasnt an repeat
            output[outputIndex++] = (byte)(litteralCount - 1);
            for (; litteralCount > 0; litteralCount--)
                output[outputIndex++] = input[litteralSectionStart++];
        }
    }

    /// <summary>
    /// Throws ArgumentException rather than reading or writing past either array when the data is
    /// inconsistent.
    /// </summary>
    public static void RLEdecompressMessage(byte[] input, ref byte[] output, int offset)
    {
        if (input == null || offset < 0 || input.Length - offset < 4)
            throw new ArgumentException("Compressed message is too short", "input");

        //first call after the 0x01 byte that tells us if we have a message or not
        int originalLength = BitConverter.ToInt32(input, offset);

        // every two encoded bytes can expand to at most 128 bytes of output
        long maxLength = offset + (long)(input.Length - offset - 4) * 64;
        if (originalLength < offset || originalLength > maxLength)
            throw new ArgumentException("Compressed message has an invalid length", "input");

        // Bytes not covered by any chunk stay zero.
        output = new byte[originalLength];

        // ensure that we still write the 1 bit so we can tell if a message has been compressed or not after
        for (int i = 0; i < offset; i++)
        {
            output[i] = input[i];
        }

        int outputIndex = offset;
        int inputIndex = offset + 4; // Cache Length


        // if we are not at the end of the input stream keep going
        while (inputIndex < input.Length)
        {
            // check to see if the current element in the input stream has the 128 bit set (ie it is a run marker and length)
            if ((input[inputIndex] & ((byte)128)) == (byte)128)
            {
                // (b & 127) + 1 copies must fit in the remaining output, and the run byte must be
                // present.
                if (inputIndex + 1 >= input.Length || (input[inputIndex] & 127) >= output.Length - outputIndex)
                    throw new ArgumentException("Compressed message is malformed", "input");

                //find out the real run length, and convert the character offset the run refers to
                int runLength = input[inputIndex++] & 127;//read 1 in and increment the pointer (this should take in the run length)
                byte runChar = input[inputIndex++];//we can then read the run char sequentially after this.

                //write out the length of the run(ref-paper would be literal) stream to the stream we are uncompressing
                for (; runLength >= 0; runLength--)
                {
                    output[outputIndex++] = runChar;
                }
            }
            else
            {
                // A literal needs count + 1 bytes after its count byte, and they must fit in the
                // output.
                int literalCount = input[inputIndex] + 1;
                if (literalCount > input.Length - inputIndex - 1 || literalCount > output.Length - outputIndex)
                    throw new ArgumentException("Compressed message is malformed", "input");

                //move uncompressed bits into output stream, as its a non bite literal run
                for (int literalRunLength = input[inputIndex++]; literalRunLength >= 0; literalRunLength--)
                {
                    output[outputIndex++] = input[inputIndex++];
                }
            }
        }
    }
}
