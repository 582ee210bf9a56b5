namespace VelnoZo.Servisler.MasaSatis;

public sealed partial class MasaSatisServisi
{
}
