namespace CS_CommonAPI
{
    public static class CommonAPI
    {
    }
}
