/*
 * Two kinds numbered 1 and 2; default zero matches neither.
 */
namespace VelnoZo.Data.Varliklar;

public enum SatisTuru
{
    Satis = 1,
    Iade = 2
}
