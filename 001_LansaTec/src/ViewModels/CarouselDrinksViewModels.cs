/*
 * Builds a fixed three-slide carousel of bundled drink images. The constructor calls
 * GenerateSource once, which fills ImageNodeInfo with items whose Source is a local file name and
 * whose Color is White.
 */
using LansaTec.Classes;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace LansaTec.ViewModels
{
    internal class CarouselDrinksViewModels
    {
        private ObservableCollection<CarouselClass> imageNodeInfo;
        public CarouselDrinksViewModels()
        {
            GenerateSource();

        }

        public ObservableCollection<CarouselClass> ImageNodeInfo
        {
            get => imageNodeInfo;
            set
            {
                imageNodeInfo = value;

            }
        }

        /// <summary>
        /// Slides appear in the order of the Add calls: cola, sevenup, then fanta. Replacing
        /// ImageNodeInfo raises no change notification, because the class implements none.
        /// </summary>
        void GenerateSource()
        {
            ObservableCollection<CarouselClass> nodeInfo = new ObservableCollection<CarouselClass>();

            CarouselClass bxs1 = new CarouselClass();
            CarouselClass bxs2 = new CarouselClass();
            CarouselClass bxs3 = new CarouselClass();

            List<CarouselClass> boxView = new List<CarouselClass>();

            bxs1.Source = "cola.jpg";
            bxs2.Source = "sevenup.jpg";
            bxs3.Source = "fanta.jpg";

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
