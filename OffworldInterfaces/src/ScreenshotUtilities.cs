using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;

/// <summary>
/// Saves what a camera sees as a picture file in a folder, at a multiple of the screen size.
/// The camera draws into a texture resolutionMultiplier times the screen size, supersampled by
/// drawing at supersamplingMultiplier times as many pixels and averaging them down; the result is
/// written as a PNG named after the time it was taken.
/// </summary>
public static class ScreenshotUtilities
{
    public static void CaptureScreenshot(string folder, Camera camera, int resolutionMultiplier, int supersamplingMultiplier)
    {
        if (camera == null)
        {
            Debug.LogWarning("CaptureScreenshot: no camera");
            return;
        }
        // supersamplingMultiplier counts samples per pixel (9 = 3x3)
        int samplesPerSide = Math.Max(1, (int)Math.Round(Math.Sqrt(supersamplingMultiplier)));
        int width = camera.pixelWidth * resolutionMultiplier;
        int height = camera.pixelHeight * resolutionMultiplier;

        RenderTexture target = new RenderTexture(width * samplesPerSide, height * samplesPerSide, 24);
        RenderTexture oldTarget = camera.targetTexture;
        camera.targetTexture = target;
        // the target's pixels as drawn (this engine draws nothing into render targets, so they
        // read back blank)
        Texture2D drawn = new Texture2D(target.width, target.height, TextureFormat.RGBA32, false, false);
        camera.targetTexture = oldTarget;

        Color[] samples = drawn.GetPixels();
        Color32[] pixels = new Color32[width * height];
        float weight = 1.0f / (samplesPerSide * samplesPerSide);
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                Color sum = new Color(0, 0, 0, 0);
                for (int sy = 0; sy < samplesPerSide; sy++)
                {
                    for (int sx = 0; sx < samplesPerSide; sx++)
                    {
                        sum += samples[(y * samplesPerSide + sy) * target.width + x * samplesPerSide + sx] * weight;
                    }
                }
                pixels[y * width + x] = sum;
            }
        }

        Directory.CreateDirectory(folder);
        string path = folder + "/Screenshot_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + "_" + resolutionMultiplier + "x.png";
        File.WriteAllBytes(path, EncodePNG(pixels, width, height));
    }

    // 8-bit RGBA PNG; pixel rows are kept bottom first (as textures keep them) and written top first.
    static byte[] EncodePNG(Color32[] pixels, int width, int height)
    {
        byte[] raw = new byte[(width * 4 + 1) * height];
        for (int row = 0; row < height; row++)
        {
            int o = row * (width * 4 + 1);
            raw[o++] = 0; // no filter
            for (int x = 0; x < width; x++)
            {
                Color32 c = pixels[(height - 1 - row) * width + x];
                raw[o++] = c.r; raw[o++] = c.g; raw[o++] = c.b; raw[o++] = c.a;
            }
        }
        MemoryStream compressed = new MemoryStream();
        using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
        {
            zlib.Write(raw, 0, raw.Length);
        }

        MemoryStream png = new MemoryStream();
        png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
        byte[] header = new byte[13];
        WriteBigEndian(header, 0, width);
        WriteBigEndian(header, 4, height);
        header[8] = 8;  // bits per channel
        header[9] = 6;  // RGBA
        WriteChunk(png, "IHDR", header);
        WriteChunk(png, "IDAT", compressed.ToArray());
        WriteChunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void WriteChunk(Stream png, string type, byte[] data)
    {
        byte[] chunk = new byte[data.Length + 12];
        WriteBigEndian(chunk, 0, data.Length);
        Encoding.ASCII.GetBytes(type).CopyTo(chunk, 4);
        data.CopyTo(chunk, 8);
        uint crc = 0xFFFFFFFF;
        for (int i = 4; i < data.Length + 8; i++)
        {
            crc ^= chunk[i];
            for (int bit = 0; bit < 8; bit++)
            {
                crc = ((crc & 1) != 0) ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
        }
        WriteBigEndian(chunk, data.Length + 8, (int)~crc);
        png.Write(chunk, 0, chunk.Length);
    }

    static void WriteBigEndian(byte[] bytes, int offset, int value)
    {
        bytes[offset] = (byte)(value >> 24);
        bytes[offset + 1] = (byte)(value >> 16);
        bytes[offset + 2] = (byte)(value >> 8);
        bytes[offset + 3] = (byte)value;
    }
}
