namespace PU.Formats.Errors
{
    /// <summary>
    /// Format-error holder named by DSW3_CreateXML (its field errFormat, using PU.Formats.Errors);
    /// the window only creates it.
    /// </summary>
    public class Error
    {
    }
}
