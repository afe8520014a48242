// Stand-in for MaterialSkin.2's MaterialMultiLineTextBox2 (the package is not served here):
// a plain multi-line TextBox under the same name and namespace.
using System.Windows.Forms;

namespace MaterialSkin.Controls
{
    public class MaterialMultiLineTextBox2 : TextBox
    {
        public MaterialMultiLineTextBox2()
        {
            Multiline = true;
        }
    }
}
