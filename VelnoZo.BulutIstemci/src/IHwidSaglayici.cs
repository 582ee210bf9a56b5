/*
 * Exposes a single read-only string property, Hwid, for implementations to supply.
 */
namespace VelnoZo.BulutIstemci;

public interface IHwidSaglayici
{
    string Hwid { get; }
}
