/*
 * Holds one settable array of double values and nothing else.
 */
namespace API_Case
{
    class GetPSUData
    {
        public double[] _PSU_Data { set; get; }
        public GetPSUData() { }
    }
}
