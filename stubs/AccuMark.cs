// Stand-in for the AccuMark CAD system's own API, a host that is not rebuilt here: only the
// storage-area lookup that the batch library calls. It resolves nothing on disk; the storage
// area it hands back holds the device and name it was asked for.
namespace Talnonex.AccuMark
{
   public class StorageArea
   {
      public StorageArea(string device, string name)
      {
         Device = device;
         Name = name;
      }
      public string Device { get; private set; }
      public string Name { get; private set; }
   }

   public static class AccuMark
   {
      public static StorageArea GetStorageArea(string device, string name)
      {
         return new StorageArea(device, name);
      }
   }
}
