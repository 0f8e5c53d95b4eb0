/*
 * A plain name and full-path pair for one recent file. ToString returns Name, which is the text a
 * ListBox shows when no item template is given.
 */
namespace syriVo {
    public class RecentFileInfo {
        private string name;
        private string fullPath;

        public string Name { 
            get {
                return name;
            }
            set {
                name = value;
            }
        }

        /// <summary>
        /// The start screen passes this value to its LoadSong callback.
        /// </summary>
        public string FullPath { 
            get {
                return fullPath;
            }
            set {
                fullPath = value;
            }
        }

        public override string ToString() {
            return Name;
        }
    }
}
