/*
 * Picks one of ten item prices, p1 to p10, according to SettingsViewModel.defaultPriceCustomer.
 * When that value is 0, the choice falls back to SettingsViewModel.PriceAttr.
 */
using LansaTec.ViewModels;
using System;


namespace LansaTec.Classes.Static
{
   static class PriceInc
    {
        public static Double Price(double p1, double p2, double p3, double p4, double p5, double p6, double p7, double p8, double p9, double p10)
        {
            // Starts at 0, which is what the method returns when no case matches.
            Double price = 0;
            // Values 1 to 10 and 71 to 80 select the same price level, so 3 and 73 both return p3.
            switch (SettingsViewModel.defaultPriceCustomer)
            {
                case 0:

                    // Reached only when defaultPriceCustomer is 0. PriceAttr is converted to an
                    // int, so 4 returns p4, while 0 or 11 leave the price at 0.
                    switch (Convert.ToInt32(SettingsViewModel.PriceAttr))
                    {
                        case 1:
                            price = p1;
                            break;
                        case 2:
                            price = p2;
                            break;
                        case 3:
                            price = p3;
                            break;
                        case 4:
                            price = p4;
                            break;
                        case 5:
                            price = p5;
                            break;
                        case 6:
                            price = p6;
                            break;
                        case 7:
                            price = p7;
                            break;
                        case 8:
                            price = p8;
                            break;
                        case 9:
                            price = p9;
                            break;
                        case 10:
                            price = p10;
                            break;
                    }
                    break;
                // For example, defaultPriceCustomer 78 returns p8 without reading PriceAttr.
                case 1:
                case 71:
                    price = p1;
                    break;
                case 2:
                case 72:
                    price = p2;
                    break;
                case 3:
                case 73:
                    price = p3;
                    break;
                case 4:
                case 74:
                    price = p4;
                    break;
                case 5:
                case 75:
                    price = p5;
                    break;
                case 6:
                case 76:
                    price = p6;
                    break;
                case 7:
                case 77:
                    price = p7;
                    break;
                case 8:
                case 78:
                    price = p8;
                    break;
                case 9:
                case 79:
                    price = p9;
                    break;
                case 10:
                case 80:
                    price = p10;
                    break;
            }
            return price;
        }
    }
}
