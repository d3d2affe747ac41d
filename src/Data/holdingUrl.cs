/*
 * Picks one of three base addresses by a code string: "1", "2" and "3" select _holdingurl,
 * _cashncashurl and _eodbankurl, and hold.Version is appended only when Exchange is "N".
 */
using System;

namespace Reports.Data
{
    public partial class holding
    {
        public string Geturl(string url)
        {
            if (url == "1")
            {

                // The comparison is exact and case-sensitive, so "n" returns the bare address.
                if (Exchange == "N")
                {
                    return _holdingurl + hold.Version;
                }
                else
                {
                    return (_holdingurl);
                }

            }
            else if (url == "2")
            {
                if (Exchange == "N")
                {
                    return _cashncashurl + hold.Version;
                }
                else
                {
                    return (_cashncashurl);
                }

            }
            else if (url == "3")
            {
                if (Exchange == "N")
                {
                    return _eodbankurl + hold.Version;
                }
                else
                {
                    return (_eodbankurl);
                }

            }
            // Any other code, null included, ends here with an empty string.
            return "";
        }


    }

}
