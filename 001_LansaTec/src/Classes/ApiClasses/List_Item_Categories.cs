namespace LansaTec.Classes.ApiClasses
{
    public partial class List_Item_Categories

    {
        /// <summary>
        /// Código da categoria
        /// </summary>
        public string item_category_code_365 { get; set; }
        /// <summary>
        /// Imagem da categoria
        /// </summary>
        public string item_category_image { get; set; }

        /// <summary>
        /// E-mail do responsável pela categoria
        /// </summary>
        public string responsible_email { get; set; }

        /// <summary>
        /// Contacto do responsável pela categoria
        /// </summary>
        public string responsible_phone_number { get; set; }

        /// <summary>
        /// Nome da categoria
        /// </summary>
        public string item_category_name { get; set; }

        /// <summary>
        /// Informação para ser utilizada pelo parceiro
        /// </summary>
        public string item_category_info { get; set; }

        /// <summary>
        /// Categoria pertence a um item composto?
        /// </summary>
        public bool IsForComposedItem { get; set; }

        /// <summary>
        /// Identifica se a categoria pode estar sem qualquer associação
        /// </summary>
        public bool can_be_root { get; set; }

        /// <summary>
        /// Código da categoria pai
        /// </summary>
        public string item_category_parent_code { get; set; }

        /// <summary>
        /// Nome da categoria pai
        /// </summary>
        public string item_category_parent_name { get; set; }

        /// <summary>
        /// Número total de itens da categoria
        /// </summary>
        public int item_count { get; set; }

    }
}
