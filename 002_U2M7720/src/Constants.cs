/*
 * Holds the decoder class identifier and module name that ReadCompressData registers.
 */
namespace U2M7720
{ 
    public class Constants
    {
        public const string CCSDecoderGUID = "2F714B2C-4EA5-4eea-A854-454FCBDE95A2";
        public const string CCSDecoderModuleName = "CSDecoder.dll";         
    }
}
