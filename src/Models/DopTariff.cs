namespace PU.Models;

public class DopTariff
{
    public long ID { get; set; }
    /// <summary>
    /// Every column is nullable, so a row may lack the year or either rate.
    /// </summary>
    public short? Year { get; set; } // Год
    public decimal? Tariff1 { get; set; } // Доп. тариф  1 разряд
    public decimal? Tariff2 { get; set; } // Доп. тариф 2 разряд
}
