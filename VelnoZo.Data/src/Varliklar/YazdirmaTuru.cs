/*
 * Print kinds start at 1; zero, the enum default, matches neither member.
 */
namespace VelnoZo.Data.Varliklar;

public enum YazdirmaTuru
{
    Fis = 1,

    Hazirlik = 2
}
