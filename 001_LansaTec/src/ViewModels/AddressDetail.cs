/*
 * Row model whose stock flag picks its list template in DataTemplateSelectorViewModel.
 */
namespace LansaTec.ViewModels
{
    public class AddressDetail
    {
        public string Mobile { get; set; }
        public bool IsAvailableInStock { get; set; }
    }
}
