/*
 * Holds one prebuilt PropertyChangedEventArgs for each Customer property listed here, so a change
 * notice can pass a shared instance instead of building a new one on every raise. Each
 * PropertyName comes from nameof on the matching Customer member. A renamed Customer property
 * therefore carries its new name here at compile time, and a removed one stops the build. The
 * class has no access modifier, so it is internal and only this assembly can reach these fields.
 */
using System.ComponentModel;

namespace LansaTec.Classes.ApiClasses
{
    /// <summary>
    /// One change notice per bindable Customer property, made once and reused.
    /// </summary>
    static class PropertyName
    {
        /// <summary>
        /// Each field is created once, when the class is first used. One instance can serve every
        /// raise because PropertyName is fixed at construction and cannot be changed afterwards.
        /// </summary>
        public static readonly PropertyChangedEventArgs Active = new PropertyChangedEventArgs(nameof(Customer.Active));
        public static readonly PropertyChangedEventArgs AddressLine1 = new PropertyChangedEventArgs(nameof(Customer.AddressLine1));
        public static readonly PropertyChangedEventArgs AddressLine2 = new PropertyChangedEventArgs(nameof(Customer.AddressLine2));
        public static readonly PropertyChangedEventArgs AddressLine3 = new PropertyChangedEventArgs(nameof(Customer.AddressLine3));
        public static readonly PropertyChangedEventArgs CompanyName = new PropertyChangedEventArgs(nameof(Customer.CompanyName));
        public static readonly PropertyChangedEventArgs CountryCodeIso2 = new PropertyChangedEventArgs(nameof(Customer.CountryCodeIso2));
        public static readonly PropertyChangedEventArgs CountryName = new PropertyChangedEventArgs(nameof(Customer.CountryName));
        public static readonly PropertyChangedEventArgs CustomerCode365 = new PropertyChangedEventArgs(nameof(Customer.CustomerCode365));
        /// <summary>
        /// DateOfBirth and DateOfBirthApi are separate names with separate notices, so raising one
        /// does not announce the other.
        /// </summary>
        public static readonly PropertyChangedEventArgs DateOfBirth = new PropertyChangedEventArgs(nameof(Customer.DateOfBirth));
        public static readonly PropertyChangedEventArgs DateOfBirthApi = new PropertyChangedEventArgs(nameof(Customer.DateOfBirthApi));
        public static readonly PropertyChangedEventArgs Email = new PropertyChangedEventArgs(nameof(Customer.Email));
        public static readonly PropertyChangedEventArgs FirstName = new PropertyChangedEventArgs(nameof(Customer.FirstName));
        /// <summary>
        /// A binding on FullAddress or FullName refreshes only when one of these two instances is
        /// raised, not when any other notice here is raised.
        /// </summary>
        public static readonly PropertyChangedEventArgs FullAddress = new PropertyChangedEventArgs(nameof(Customer.FullAddress));
        public static readonly PropertyChangedEventArgs FullName = new PropertyChangedEventArgs(nameof(Customer.FullName));
        public static readonly PropertyChangedEventArgs Gender = new PropertyChangedEventArgs(nameof(Customer.Gender));
        public static readonly PropertyChangedEventArgs GenderApi = new PropertyChangedEventArgs(nameof(Customer.GenderApi));
        public static readonly PropertyChangedEventArgs IsCompany = new PropertyChangedEventArgs(nameof(Customer.IsCompany));
        public static readonly PropertyChangedEventArgs LastName = new PropertyChangedEventArgs(nameof(Customer.LastName));
        public static readonly PropertyChangedEventArgs OptInEmail = new PropertyChangedEventArgs(nameof(Customer.OptInEmail));
        public static readonly PropertyChangedEventArgs OptInSms = new PropertyChangedEventArgs(nameof(Customer.OptInSms));
        /// <summary>
        /// PointsBalance and PointsEverBalance are distinct names, so passing the wrong one
        /// refreshes the other binding.
        /// </summary>
        public static readonly PropertyChangedEventArgs PointsBalance = new PropertyChangedEventArgs(nameof(Customer.PointsBalance));
        public static readonly PropertyChangedEventArgs PointsEverBalance = new PropertyChangedEventArgs(nameof(Customer.PointsEverBalance));
        public static readonly PropertyChangedEventArgs PostalCode = new PropertyChangedEventArgs(nameof(Customer.PostalCode));
        public static readonly PropertyChangedEventArgs Sms = new PropertyChangedEventArgs(nameof(Customer.Sms));
        public static readonly PropertyChangedEventArgs StoreCode365 = new PropertyChangedEventArgs(nameof(Customer.StoreCode365));
        public static readonly PropertyChangedEventArgs Tel1 = new PropertyChangedEventArgs(nameof(Customer.Tel1));
        public static readonly PropertyChangedEventArgs Town = new PropertyChangedEventArgs(nameof(Customer.Town));
    }
}
