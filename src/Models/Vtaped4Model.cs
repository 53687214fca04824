namespace PU.Models
{
    /// <summary>
    /// Date and point texts that BoolToPtoFechaTextConverter shows on two lines.
    /// </summary>
    public class Vtaped4Model
    {
        public string FechaTexto { get; set; }
        public string PtoTexto { get; set; }
    }
}
