/*
 * Plain data holder for one iMIS record's identity, name parts, address lines and contact numbers.
 * It exposes these as public fields and has no behaviour of its own.
 */
namespace iMerge
{
    internal class iMISObject
    {
        /// <summary>
        /// ID alone starts as an empty string; every other field stays null until it is assigned.
        /// </summary>
        public string ID = "";
        public string Name;
        public string CompanyName;
        public string MemberType;
        public string fullName;
        public string title;
        public string company;
        public string fullAddress;
        public string prefix;
        public string firstName;
        public string middleName;
        public string lastName;
        public string suffix;
        public string designation;
        public string informal;
        public string lastFirst;
        public string companySort;
        public string address1;
        public string address2;
        public string address3;
        public string city;
        public string stateProvince;
        public string zip;
        public string country;
        public string dpb;
        public string barCode;
        public string phone;
        public string fax;
    }    
}
