/*
 * Defines the XML shape of the index read from the archive: a root element with a target
 * architecture, a splash image path and an array of items, each naming a command to run, its
 * arguments and a numeric install order.
 */
using System.Xml.Serialization;

namespace EasySelfExtract {
    public class SelfExtractItem {
        [XmlAttribute]
        public string Name {
            get;
            set;
        }

        [XmlElement]
        public string ExtractPath {
            get;
            set;
        }
        [XmlAttribute]
        public int InstallOrder {
            get;
            set;
        }

        [XmlElement]
        public string Command {
            get;
            set;
        }

        [XmlElement]
        public string CommandArgs {
            get;
            set;
        }
    }

    [XmlRoot(IsNullable = false)]
    public class SelfExtractIndex {
        [XmlElement]
        public string Arch {
            get;
            set;
        }

        [XmlElement]
        public string SplashImage {
            get;
            set;
        }

        [XmlArray]
        public SelfExtractItem[] Items {
            get;
            set;
        }
    }
}
