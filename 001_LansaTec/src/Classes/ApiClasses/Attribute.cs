using System;

namespace LansaTec.Classes.ApiClasses
{
    public partial class Attribute
    {
        /// <summary>
        /// Nome atributo
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// Código atributo
        /// </summary>
        public string code_365 { get; set; }
    }




}
