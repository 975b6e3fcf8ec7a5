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

        // A file of this name is in the folder.
        public bool FileExists(string name)
        {
            return File.Exists(Path.Combine(_Path, name));
        }
    }
}
