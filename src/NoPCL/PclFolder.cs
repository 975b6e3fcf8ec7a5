using System.IO;

namespace NoPCL
{
    // A folder of the file system, named by its path.
    public class PclFolder
    {
        protected string _Path;

        public PclFolder(string path)
        {
            _Path = path;
        }

        public string GetPath()
        {
            return _Path;
        }
    }
}
