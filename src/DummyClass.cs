/*
 * Wraps a single untyped object in a settable property.
 */
namespace BaseLib
{
    public class DummyClass
    {
        public object entity { get; set; }
    }
}
