/*
 * Draws a rectangle filled with the theme's foreground brush and uses the assigned image only as
 * its opacity mask. The picture's transparency decides the shape and the theme decides the colour.
 * Source just swaps the mask's image, scaled uniformly. The brush is fetched once, when the
 * control is created.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Radar.Utils
{
    /// <summary>
    /// Иконка цветом переднего плана темы: изображение служит только маской формы.
    /// </summary>
    public class ThemeableImage : UserControl
    {
        private readonly ImageBrush mask = new ImageBrush {Stretch = Stretch.Uniform};

        public ThemeableImage()
        {
            Content = new Rectangle
                          {
                              Fill = (Brush) Application.Current.Resources["PhoneForegroundBrush"],
                              OpacityMask = mask
                          };
        }

        public ImageSource Source
        {
            get { return mask.ImageSource; }
            set { mask.ImageSource = value; }
        }
    }
}
