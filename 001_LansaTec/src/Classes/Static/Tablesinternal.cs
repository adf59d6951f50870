/*
 * Describes a nested tree: Tablesinternal holds one tStoreCode, which lists tStation objects, and
 * each of those lists tCompartment objects. The DontShow and Selected flags are plain settable
 * booleans.
 */
using System.Collections.Generic;

    namespace LansaTec.Classes.Static
    {
    class Tablesinternal
    {
        public tStoreCode Store { get; set; }

    }



    class tStoreCode
    {
        public string Storecode { get; set; }
        public string Storename { get; set; }
        public bool stoDontShow { get; set; }
        public List<tStation> Station { get; set; }
    }

    class tStation
    {
        public bool Selected { get; set; }

        public string Stationcode { get; set; }
        public string Stationname { get; set; }
        public bool staDontShow { get; set; }

        public List<tCompartment> Compartment { get; set; }
    }
}
