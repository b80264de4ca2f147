using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using stdole;

namespace ElriFen.Office
{
    /// <summary>
    /// This class is used to Convert .net image into Image used by Command bar buttons
    /// this example will convert the image "alert.bmp" located with this class into .IPicture object
    /// and assign it to the command bar button "faceid" property
    /// 
    /// alertButton.Picture = ConvertImage.Convert(Image.FromFile(@"C:\alert.bmp"));
    /// 
    /// </summary>
    /// 

    public sealed class ConvertImage : AxHost
    {
        /// <summary>
        /// Derives from AxHost only to reach its protected static picture converters. The private
        /// constructor keeps the class from being created, and no control CLSID is passed.
        /// </summary>
        private ConvertImage() : base(null) { } // no constructor needed

        /// <summary>
        /// convert the source image into system.drawing.image to Icon IPicture standard
        /// </summary>
        /// <param name="image">the image to convert</param>
        /// <returns>
        /// an IPictureDisp object with Microsoft icon IPicture standard
        /// </returns>
        /// 
        public static IPictureDisp Convert(Image image)
        {
            // The image keeps its own size here; only the mask is forced to 16x16.
            return (IPictureDisp)GetIPictureDispFromPicture(image);
        }

        /// <summary>
        /// Convert the source image into Icon IPicture standard mask
        /// mask is just an invert opacity image to create the appearance of disabled button.
        /// </summary>
        /// <param name="image">the image to convert</param>
        /// <returns>
        /// an IPictureDisp object with Microsoft icon mask IPicture standard
        /// </returns>
        /// 
        public static IPictureDisp MaskFromImage(Image image)
        {
            // create the target image of desired size
            Bitmap mask = new Bitmap(16, 16);
            Graphics g = Graphics.FromImage(mask);

            // The source is stretched to 16x16 whatever its size or aspect. The loop then turns
            // each pixel into opaque gray of 255 minus its alpha: alpha 255 gives black, alpha 0
            // white, alpha 100 gray 155. Pixels the drawing leaves untouched start transparent, so
            // they end white.
            g.DrawImage(image, 0, 0, 16, 16);
            g.Dispose();

            //loop thru x
            for (int i = 0; i < 16; i++)
            {
                //loop thru y
                for (int j = 0; j < 16; j++)
                {

                    //get the current value
                    int val = mask.GetPixel(i, j).A;

                    //invert the opacity value
                    int newVal = 255 - val;

                    //set according mask value.
                    mask.SetPixel(i, j, Color.FromArgb(newVal, newVal, newVal));
                }
            }

            IPictureDisp picture = (IPictureDisp)GetIPictureFromPicture(mask);
            mask.Dispose();
            return picture;
        }
    }
}
