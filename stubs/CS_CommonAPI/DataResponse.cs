// Stand-in for the host SDK's request handler: what C_Server hands each request to.
namespace CS_CommonAPI
{
    public delegate byte[] DataResponse(Struct_RequestData RequestData);
}
