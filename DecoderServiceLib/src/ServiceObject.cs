namespace DecoderServiceLib
{
   /// <summary>
   /// The coclass interface: "new ServiceObject()" creates a ServiceObjectClass, which gives the
   /// service's methods and events.
   /// </summary>
   [System.Runtime.InteropServices.CoClass(typeof(ServiceObjectClass))]
   [System.Runtime.InteropServices.Guid("CF118B9E-5CA3-4D10-BC5A-421167AA141B")]
   [System.Runtime.InteropServices.ComImport]
   public interface ServiceObject : IServiceObject, _IServiceObjectEvents_Event
   {
   }
}
