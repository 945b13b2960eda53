/*
 * One database engine found in the registry: view bitness, display name, version and the braced
 * code from its uninstall string.
 */
namespace EasySelfExtract {
    public class RegAccessDbEngine {
        public int bits;
        public string name;
        public string version;
        public string guid;
    }
}
