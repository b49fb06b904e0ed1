/*
 * Converts System.Drawing images to byte arrays and back through a memory stream.
 */
namespace Lorrivan.Core
{
    using System.Drawing;
    using System.IO;

    public static class ImageExtensions
    {
        public static byte[] ConvertImageToByteArray(this Image imageToConvert)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // The image is saved in its own RawFormat, so the bytes keep the format it was
                // loaded from.
                imageToConvert.Save(ms, imageToConvert.RawFormat);
                ms.Close();
                return ms.ToArray();
            }
            
        }

        public static Image ConvertByteArrayToImage(this byte[] Data)
        {
            using(MemoryStream ms = new MemoryStream())
            {
                ms.Write(Data, 0, Data.Length);
                ms.Position = 0;
                // The decoded bitmap is redrawn onto a new bitmap of the same size. The copy no
                // longer needs the stream, which is disposed when the method ends.
                Bitmap bm = new Bitmap(ms);
                Bitmap inputBitmap = new Bitmap(bm.Width, bm.Height);
                Graphics graph = Graphics.FromImage(inputBitmap);
                graph.DrawImage(bm, 0, 0, bm.Width, bm.Height);
                graph.Dispose();
                bm.Dispose();
                ms.Close();

                return inputBitmap;
            }
        }
    }
}
