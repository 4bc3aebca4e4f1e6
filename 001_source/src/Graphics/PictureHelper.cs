/*
 * Declares PictureHelper, a class with only an empty constructor and no state or behavior.
 */
using System.Drawing;

namespace ValnoLio.Frameworks.Graphics
{
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    public class PictureHelper
    {
        public PictureHelper()
        {
        }
    }
}
