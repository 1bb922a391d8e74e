/*
 * Holds a bill type's title, code and mid value as settable strings.
 */
namespace BarCode
{
    public class BillType
    {
        public string Title { get; set; }
        public string Code { get; set; }
        public string Mid { get; set; }
    }
}
