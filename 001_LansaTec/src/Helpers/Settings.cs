/*
 * Each getter asks CrossSettings.Current for the value under the property's own name and falls
 * back to the default written in that getter. Each setter writes the new value at once. Nothing is
 * cached here, so every read sees the last write. A default is never stored, so a key only exists
 * after its setter first runs. Renaming a property changes its key, so a value kept under the old
 * name is no longer read and the default comes back.
 */
using System;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace LansaTec.Helpers
{
    /// <summary>
    /// The app's persisted settings. Each one is kept through Plugin.Settings under its own property
    /// name, so it survives restarts and can be set on the device before launch.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// This is evaluated on every access rather than kept in a field, so each getter and setter
        /// uses whatever CrossSettings.Current returns at that moment.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;

        // Sign-in memory ("Remember me") and the logged-in user's picture.
        public static string Email { get => AppSettings.GetValueOrDefault(nameof(Email), string.Empty); set => AppSettings.AddOrUpdateValue(nameof(Email), value); }
        /// <summary>
        /// The value is stored exactly as passed, because nothing in this class transforms it, and
        /// an unset value reads as an empty string.
        /// </summary>
        public static string Password { get => AppSettings.GetValueOrDefault(nameof(Password), string.Empty); set => AppSettings.AddOrUpdateValue(nameof(Password), value); }
        public static string CompanyName { get => AppSettings.GetValueOrDefault(nameof(CompanyName), string.Empty); set => AppSettings.AddOrUpdateValue(nameof(CompanyName), value); }
        /// <summary>
        /// It is false until first set, so on a fresh install the remember-me path starts off.
        /// </summary>
        public static bool rememberme { get => AppSettings.GetValueOrDefault(nameof(rememberme), false); set => AppSettings.AddOrUpdateValue(nameof(rememberme), value); }
        public static string profile_picture { get => AppSettings.GetValueOrDefault(nameof(profile_picture), string.Empty); set => AppSettings.AddOrUpdateValue(nameof(profile_picture), value); }
        public static bool ShowCompanyLogo { get => AppSettings.GetValueOrDefault(nameof(ShowCompanyLogo), false); set => AppSettings.AddOrUpdateValue(nameof(ShowCompanyLogo), value); }

        // Server. An empty Api makes App and ApiHelper store their own default address.
        public static string Api { get => AppSettings.GetValueOrDefault(nameof(Api), string.Empty); set => AppSettings.AddOrUpdateValue(nameof(Api), value); }
        /// <summary>
        /// Both image base addresses read as an empty string until they are set.
        /// </summary>
        public static string ImagesUrl { get => AppSettings.GetValueOrDefault(nameof(ImagesUrl), string.Empty); set => AppSettings.AddOrUpdateValue(nameof(ImagesUrl), value); }
        public static string ImagesCategoryUrl { get => AppSettings.GetValueOrDefault(nameof(ImagesCategoryUrl), string.Empty); set => AppSettings.AddOrUpdateValue(nameof(ImagesCategoryUrl), value); }
        public static string MerchantNumberViva { get => AppSettings.GetValueOrDefault(nameof(MerchantNumberViva), string.Empty); set => AppSettings.AddOrUpdateValue(nameof(MerchantNumberViva), value); }

        // Menu download and layout. MainCategory is the parent name of the top categories
        // (LogInManager.TokenType); ItemPositioning is "Code", "Name", "Description" or anything
        // else for the server's order.
        public static bool GetItemOnlyOfCategories { get => AppSettings.GetValueOrDefault(nameof(GetItemOnlyOfCategories), false); set => AppSettings.AddOrUpdateValue(nameof(GetItemOnlyOfCategories), value); }
        public static bool EnableIFiSSue { get => AppSettings.GetValueOrDefault(nameof(EnableIFiSSue), false); set => AppSettings.AddOrUpdateValue(nameof(EnableIFiSSue), value); }
        public static string MainCategory { get => AppSettings.GetValueOrDefault(nameof(MainCategory), string.Empty); set => AppSettings.AddOrUpdateValue(nameof(MainCategory), value); }
        public static bool CategoriesLinear { get => AppSettings.GetValueOrDefault(nameof(CategoriesLinear), false); set => AppSettings.AddOrUpdateValue(nameof(CategoriesLinear), value); }
        /// <summary>
        /// CategoriesByLine and ItemByLine both default to 2 per row. A stored 0 or a negative
        /// number is returned as it is, because nothing here checks the range.
        /// </summary>
        public static int CategoriesByLine { get => AppSettings.GetValueOrDefault(nameof(CategoriesByLine), 2); set => AppSettings.AddOrUpdateValue(nameof(CategoriesByLine), value); }
        public static int ItemByLine { get => AppSettings.GetValueOrDefault(nameof(ItemByLine), 2); set => AppSettings.AddOrUpdateValue(nameof(ItemByLine), value); }
        public static bool Items1By1 { get => AppSettings.GetValueOrDefault(nameof(Items1By1), false); set => AppSettings.AddOrUpdateValue(nameof(Items1By1), value); }
        /// <summary>
        /// The default "Default" is none of "Code", "Name" or "Description", so an unset value
        /// falls to the server's order.
        /// </summary>
        public static string ItemPositioning { get => AppSettings.GetValueOrDefault(nameof(ItemPositioning), "Default"); set => AppSettings.AddOrUpdateValue(nameof(ItemPositioning), value); }
        public static int CatIndex { get => AppSettings.GetValueOrDefault(nameof(CatIndex), 0); set => AppSettings.AddOrUpdateValue(nameof(CatIndex), value); }

        // Ingredients and item options.
        public static bool UseIngredients { get => AppSettings.GetValueOrDefault(nameof(UseIngredients), false); set => AppSettings.AddOrUpdateValue(nameof(UseIngredients), value); }
        /// <summary>
        /// ShowIngredients and HideIngredients are stored apart, so both can be true at once, and
        /// this class does not keep them exclusive.
        /// </summary>
        public static bool ShowIngredients { get => AppSettings.GetValueOrDefault(nameof(ShowIngredients), false); set => AppSettings.AddOrUpdateValue(nameof(ShowIngredients), value); }
        public static bool HideIngredients { get => AppSettings.GetValueOrDefault(nameof(HideIngredients), false); set => AppSettings.AddOrUpdateValue(nameof(HideIngredients), value); }
        public static bool AllowEmptySingleSelection { get => AppSettings.GetValueOrDefault(nameof(AllowEmptySingleSelection), false); set => AppSettings.AddOrUpdateValue(nameof(AllowEmptySingleSelection), value); }

        // Tables: scan a code instead of picking from the list; table details after the order;
        // the view-model table list and its delay in seconds.
        public static bool scantable { get => AppSettings.GetValueOrDefault(nameof(scantable), false); set => AppSettings.AddOrUpdateValue(nameof(scantable), value); }
        /// <summary>
        /// TAbleInfoAfter and TAbleSecondway keep their odd capitals because each key is the
        /// property name, so correcting the spelling would orphan any stored value.
        /// </summary>
        public static bool TAbleInfoAfter { get => AppSettings.GetValueOrDefault(nameof(TAbleInfoAfter), false); set => AppSettings.AddOrUpdateValue(nameof(TAbleInfoAfter), value); }
        public static bool TAbleSecondway { get => AppSettings.GetValueOrDefault(nameof(TAbleSecondway), false); set => AppSettings.AddOrUpdateValue(nameof(TAbleSecondway), value); }
        /// <summary>
        /// The value is a whole number of seconds, and it reads 0 until set.
        /// </summary>
        public static int Delay { get => AppSettings.GetValueOrDefault(nameof(Delay), 0); set => AppSettings.AddOrUpdateValue(nameof(Delay), value); }
        public static string addressComments { get => AppSettings.GetValueOrDefault(nameof(addressComments), string.Empty); set => AppSettings.AddOrUpdateValue(nameof(addressComments), value); }

        // One VAT code and percentage for every line, when staticVAT is on.
        public static bool staticVAT { get => AppSettings.GetValueOrDefault(nameof(staticVAT), false); set => AppSettings.AddOrUpdateValue(nameof(staticVAT), value); }
        /// <summary>
        /// vatcode and vatperc are both strings, so a percentage is kept as text and any conversion
        /// to a number is left to the reader. Both are empty until set.
        /// </summary>
        public static string vatcode { get => AppSettings.GetValueOrDefault(nameof(vatcode), string.Empty); set => AppSettings.AddOrUpdateValue(nameof(vatcode), value); }
        public static string vatperc { get => AppSettings.GetValueOrDefault(nameof(vatperc), string.Empty); set => AppSettings.AddOrUpdateValue(nameof(vatperc), value); }

        // Logo on the receipt PDF (a 595-point wide page): left edge, width and height.
        public static int position { get => AppSettings.GetValueOrDefault(nameof(position), 197); set => AppSettings.AddOrUpdateValue(nameof(position), value); }
        /// <summary>
        /// With the defaults the logo spans points 197 to 397 of the 595-point width, which leaves
        /// 197 on the left and 198 on the right. (595 - 200) / 2 is 197.5, and 197 is its whole
        /// part. Changing width alone moves the logo off centre: a width of 300 leaves 197 on the
        /// left and 98 on the right.
        /// </summary>
        public static int width { get => AppSettings.GetValueOrDefault(nameof(width), 200); set => AppSettings.AddOrUpdateValue(nameof(width), value); }
        /// <summary>
        /// The default height of 100 is half the default width, giving a 2:1 box, and changing only
        /// one of width or height changes that ratio.
        /// </summary>
        public static int height { get => AppSettings.GetValueOrDefault(nameof(height), 100); set => AppSettings.AddOrUpdateValue(nameof(height), value); }

        // Stock.
        public static bool ShowStock { get => AppSettings.GetValueOrDefault(nameof(ShowStock), false); set => AppSettings.AddOrUpdateValue(nameof(ShowStock), value); }
        /// <summary>
        /// ShowStock and DisableStock are separate flags, both false until set, and nothing here
        /// ties one to the other.
        /// </summary>
        public static bool DisableStock { get => AppSettings.GetValueOrDefault(nameof(DisableStock), false); set => AppSettings.AddOrUpdateValue(nameof(DisableStock), value); }

        // Re-ordering from pending orders, and the preset quantities of the quantity popup.
        public static bool ShowPopUpOnAdditems { get => AppSettings.GetValueOrDefault(nameof(ShowPopUpOnAdditems), false); set => AppSettings.AddOrUpdateValue(nameof(ShowPopUpOnAdditems), value); }
        public static bool OneitemThanQuantity { get => AppSettings.GetValueOrDefault(nameof(OneitemThanQuantity), false); set => AppSettings.AddOrUpdateValue(nameof(OneitemThanQuantity), value); }
        public static bool ManyColorsThanGhost { get => AppSettings.GetValueOrDefault(nameof(ManyColorsThanGhost), false); set => AppSettings.AddOrUpdateValue(nameof(ManyColorsThanGhost), value); }
        /// <summary>
        /// The flag and the four presets are stored independently, so turning the flag off leaves
        /// DefaultQ1 to DefaultQ4 as they were.
        /// </summary>
        public static bool UseDefautlQuantity { get => AppSettings.GetValueOrDefault(nameof(UseDefautlQuantity), false); set => AppSettings.AddOrUpdateValue(nameof(UseDefautlQuantity), value); }
        /// <summary>
        /// The presets are text with defaults "1" to "4". Any string can be stored, so nothing here
        /// stops a value that is not a number.
        /// </summary>
        public static string DefaultQ1 { get => AppSettings.GetValueOrDefault(nameof(DefaultQ1), "1"); set => AppSettings.AddOrUpdateValue(nameof(DefaultQ1), value); }
        public static string DefaultQ2 { get => AppSettings.GetValueOrDefault(nameof(DefaultQ2), "2"); set => AppSettings.AddOrUpdateValue(nameof(DefaultQ2), value); }
        public static string DefaultQ3 { get => AppSettings.GetValueOrDefault(nameof(DefaultQ3), "3"); set => AppSettings.AddOrUpdateValue(nameof(DefaultQ3), value); }
        public static string DefaultQ4 { get => AppSettings.GetValueOrDefault(nameof(DefaultQ4), "4"); set => AppSettings.AddOrUpdateValue(nameof(DefaultQ4), value); }

        // Payment and tips: MaxTips (1 to 4) preset tips are shown, each an amount in euro, or a
        // percentage of the bill when PercentInsteadofAmount is on.
        public static bool AllowPayment { get => AppSettings.GetValueOrDefault(nameof(AllowPayment), false); set => AppSettings.AddOrUpdateValue(nameof(AllowPayment), value); }
        /// <summary>
        /// AllowTips is stored apart from AllowPayment. Both default to false, and this class
        /// allows tips to be on while payment is off.
        /// </summary>
        public static bool AllowTips { get => AppSettings.GetValueOrDefault(nameof(AllowTips), false); set => AppSettings.AddOrUpdateValue(nameof(AllowTips), value); }
        /// <summary>
        /// With this flag on, the default DefaultQTips4 of "10" means 10% rather than 10 euro, so
        /// on a 35.00 bill it comes to 3.50.
        /// </summary>
        public static bool PercentInsteadofAmount { get => AppSettings.GetValueOrDefault(nameof(PercentInsteadofAmount), false); set => AppSettings.AddOrUpdateValue(nameof(PercentInsteadofAmount), value); }
        /// <summary>
        /// The value is not clamped here, so a stored 0 or 5 lies outside the stated range of 1 to
        /// 4 and is returned unchanged.
        /// </summary>
        public static int MaxTips { get => AppSettings.GetValueOrDefault(nameof(MaxTips), 4); set => AppSettings.AddOrUpdateValue(nameof(MaxTips), value); }
        /// <summary>
        /// The tip presets are strings with defaults "1", "2", "5" and "10", in rising order.
        /// </summary>
        public static string DefaultQTips1 { get => AppSettings.GetValueOrDefault(nameof(DefaultQTips1), "1"); set => AppSettings.AddOrUpdateValue(nameof(DefaultQTips1), value); }
        public static string DefaultQTips2 { get => AppSettings.GetValueOrDefault(nameof(DefaultQTips2), "2"); set => AppSettings.AddOrUpdateValue(nameof(DefaultQTips2), value); }
        public static string DefaultQTips3 { get => AppSettings.GetValueOrDefault(nameof(DefaultQTips3), "5"); set => AppSettings.AddOrUpdateValue(nameof(DefaultQTips3), value); }
        public static string DefaultQTips4 { get => AppSettings.GetValueOrDefault(nameof(DefaultQTips4), "10"); set => AppSettings.AddOrUpdateValue(nameof(DefaultQTips4), value); }

        // SMS validation code state (CodeGenerator).
        public static string ValidationCode { get => AppSettings.GetValueOrDefault(nameof(ValidationCode), string.Empty); set => AppSettings.AddOrUpdateValue(nameof(ValidationCode), value); }
        /// <summary>
        /// ValidationCode, ValidationPhone and ValidationCodeCreatedTime are separate keys. Writing
        /// one leaves the others as they were from an earlier send.
        /// </summary>
        public static string ValidationPhone { get => AppSettings.GetValueOrDefault(nameof(ValidationPhone), string.Empty); set => AppSettings.AddOrUpdateValue(nameof(ValidationPhone), value); }
        /// <summary>
        /// Unset, the time reads as DateTime.MinValue, which is older than any real creation time,
        /// so an age computed from it is very large.
        /// </summary>
        public static DateTime ValidationCodeCreatedTime { get => AppSettings.GetValueOrDefault(nameof(ValidationCodeCreatedTime), DateTime.MinValue); set => AppSettings.AddOrUpdateValue(nameof(ValidationCodeCreatedTime), value); }
        /// <summary>
        /// It is false until set, and it is not reset here when a new code is written.
        /// </summary>
        public static bool ValidationCodeWasSentSuccessfully { get => AppSettings.GetValueOrDefault(nameof(ValidationCodeWasSentSuccessfully), false); set => AppSettings.AddOrUpdateValue(nameof(ValidationCodeWasSentSuccessfully), value); }
    }
}
