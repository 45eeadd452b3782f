/*
 * Declares the choices for input image format, output format and file naming.
 */
using System.Windows.Forms;

namespace AutomaticScreenshotoConverter
{
    public enum SourceFromat { BMP, PNG, JPEG };
    public enum ConvertFromat { PNG, JPEG };
    public enum NameChange { KEEP, DATETIME };
}
