/*
 * Holds one settable array of doubles, _PSU_Data, and has an empty constructor.
 */
namespace API_Coreliquid
{
    class GetPSUData
    {
        public double[] _PSU_Data { get; set; }

        public GetPSUData()
        {

        }

    }
}
