/*
 * Supplies a fixed three-slide carousel for binding. The constructor runs GenerateSource once, and
 * views read the slides through ImageNodeInfo, which holds White items in the order they were
 * added.
 */
using LansaTec.Classes;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace LansaTec.ViewModels
{
    internal class CarouselViewModel
    {
        private ObservableCollection<CarouselClass> imageNodeInfo;
        public CarouselViewModel()
        {
            GenerateSource();

        }

        public ObservableCollection<CarouselClass> ImageNodeInfo
        {
            get => imageNodeInfo;
            // The setter only stores the collection, so a replacement after binding is not
            // announced to the view.
            set
            {
                imageNodeInfo = value;

            }
        }

        /// <summary>
        /// Unlike the drinks carousel, each Source is a full web address, so showing these slides
        /// needs network access. Slide order follows the Add calls.
        /// </summary>
        void GenerateSource()
        {
            ObservableCollection<CarouselClass> nodeInfo = new ObservableCollection<CarouselClass>();

            CarouselClass bxs1 = new CarouselClass();
            CarouselClass bxs2 = new CarouselClass();
            CarouselClass bxs3 = new CarouselClass();

            List<CarouselClass> boxView = new List<CarouselClass>();

            bxs1.Source = "https://images.example/demo-store/Items/PIZ1.jpg";
            bxs2.Source = "https://images.example/demo-store/Items/PIZ2.jpg";
            bxs3.Source = "https://images.example/demo-store/Items/PIZ3.jpg";

            bxs1.Color = "White";
            bxs2.Color = "White";
            bxs3.Color = "White";
            boxView.Add(bxs1);
            boxView.Add(bxs2);
            boxView.Add(bxs3);
            ImageNodeInfo = new ObservableCollection<CarouselClass>(boxView);
        }
    }
}
