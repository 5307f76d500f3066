/*
 * Holds a fixed table of 246 countries, each a two-letter uppercase code paired with an uppercase
 * English name. The static constructor builds the table once and GetCountries hands it out. The
 * list keeps the order in which entries are added, which is by name rather than by code. No lookup
 * method exists, so finding an entry by code means scanning the list. GetCountries returns the one
 * shared list, and Country has public setters, so any change a caller makes is seen by every later
 * caller.
 */
using System;
using System.Collections.Generic;

namespace Dratavo
{
	/// <summary>
	/// Static, so there is no instance state; all data lives in the single static list below.
	/// </summary>
	public static class CountryHelper
	{
		/// <summary>
		/// The only store of country data; it is filled once and never replaced, so every call to
		/// GetCountries returns this same List object.
		/// </summary>
		static List<Country> sCountries;

		/// <summary>
		/// The runtime runs a static constructor once, before the first use of the class, so the
		/// list is complete before GetCountries can return it. Entries are added in display order,
		/// and that order is what callers get; nothing sorts the list later.
		/// </summary>
		static CountryHelper()
		{
			sCountries = new List<Country>();
			// Each entry is code first, label second. Swapping the two arguments would silently
			// put names where codes are expected.
			sCountries.Add(new Country("AF", "AFGHANISTAN"));
            // Sorted as if it began with a plain A, so it sits between AFGHANISTAN and ALBANIA. An
            // ordinal re-sort would move it to the end of the list, because the character Å
            // compares above every ASCII letter.
            sCountries.Add(new Country("AX", "ÅLAND ISLANDS"));
            sCountries.Add(new Country("AL", "ALBANIA"));
            sCountries.Add(new Country("DZ", "ALGERIA"));
            sCountries.Add(new Country("AS", "AMERICAN SAMOA"));
            sCountries.Add(new Country("AD", "ANDORRA"));
            sCountries.Add(new Country("AO", "ANGOLA"));
            sCountries.Add(new Country("AI", "ANGUILLA"));
            sCountries.Add(new Country("AQ", "ANTARCTICA"));
            sCountries.Add(new Country("AG", "ANTIGUA AND BARBUDA"));
            sCountries.Add(new Country("AR", "ARGENTINA"));
            sCountries.Add(new Country("AM", "ARMENIA"));
            sCountries.Add(new Country("AW", "ARUBA"));
            sCountries.Add(new Country("AU", "AUSTRALIA"));
            sCountries.Add(new Country("AT", "AUSTRIA"));
            sCountries.Add(new Country("AZ", "AZERBAIJAN"));
            sCountries.Add(new Country("BS", "BAHAMAS"));
            sCountries.Add(new Country("BH", "BAHRAIN"));
            sCountries.Add(new Country("BD", "BANGLADESH"));
            sCountries.Add(new Country("BB", "BARBADOS"));
            sCountries.Add(new Country("BY", "BELARUS"));
            sCountries.Add(new Country("BE", "BELGIUM"));
            sCountries.Add(new Country("BZ", "BELIZE"));
            sCountries.Add(new Country("BJ", "BENIN"));
            sCountries.Add(new Country("BM", "BERMUDA"));
            sCountries.Add(new Country("BT", "BHUTAN"));
            sCountries.Add(new Country("BO", "BOLIVIA"));
            sCountries.Add(new Country("BA", "BOSNIA AND HERZEGOVINA"));
            sCountries.Add(new Country("BW", "BOTSWANA"));
            sCountries.Add(new Country("BV", "BOUVET ISLAND"));
            sCountries.Add(new Country("BR", "BRAZIL"));
            // Placed by its name under B even though its code starts with I. The list cannot be
            // searched by code with a binary search, since codes are not in order.
            sCountries.Add(new Country("IO", "BRITISH INDIAN OCEAN TERRITORY"));
            sCountries.Add(new Country("BN", "BRUNEI DARUSSALAM"));
            sCountries.Add(new Country("BG", "BULGARIA"));
            sCountries.Add(new Country("BF", "BURKINA FASO"));
            sCountries.Add(new Country("BI", "BURUNDI"));
            sCountries.Add(new Country("KH", "CAMBODIA"));
            sCountries.Add(new Country("CM", "CAMEROON"));
            sCountries.Add(new Country("CA", "CANADA"));
            sCountries.Add(new Country("CV", "CAPE VERDE"));
            sCountries.Add(new Country("KY", "CAYMAN ISLANDS"));
            sCountries.Add(new Country("CF", "CENTRAL AFRICAN REPUBLIC"));
            sCountries.Add(new Country("TD", "CHAD"));
            sCountries.Add(new Country("CL", "CHILE"));
            sCountries.Add(new Country("CN", "CHINA"));
            sCountries.Add(new Country("CX", "CHRISTMAS ISLAND"));
            sCountries.Add(new Country("CC", "COCOS (KEELING) ISLANDS"));
            sCountries.Add(new Country("CO", "COLOMBIA"));
            sCountries.Add(new Country("KM", "COMOROS"));
            sCountries.Add(new Country("CG", "CONGO"));
            // Some names are inverted with a comma, as here. Code that splits labels on commas
            // would break these entries into parts.
            sCountries.Add(new Country("CD", "CONGO, THE DEMOCRATIC REPUBLIC OF THE"));
            sCountries.Add(new Country("CK", "COOK ISLANDS"));
            sCountries.Add(new Country("CR", "COSTA RICA"));
            // Contains both a non-ASCII letter and an apostrophe. Anything that writes labels out
            // must keep the text encoding and escape quotes.
            sCountries.Add(new Country("CI", "CÔTE D'IVOIRE"));
            sCountries.Add(new Country("HR", "CROATIA"));
            sCountries.Add(new Country("CU", "CUBA"));
            sCountries.Add(new Country("CY", "CYPRUS"));
            sCountries.Add(new Country("CZ", "CZECH REPUBLIC"));
            sCountries.Add(new Country("DK", "DENMARK"));
            sCountries.Add(new Country("DJ", "DJIBOUTI"));
            sCountries.Add(new Country("DM", "DOMINICA"));
            sCountries.Add(new Country("DO", "DOMINICAN REPUBLIC"));
            sCountries.Add(new Country("EC", "ECUADOR"));
            sCountries.Add(new Country("EG", "EGYPT"));
            sCountries.Add(new Country("SV", "EL SALVADOR"));
            sCountries.Add(new Country("GQ", "EQUATORIAL GUINEA"));
            sCountries.Add(new Country("ER", "ERITREA"));
            sCountries.Add(new Country("EE", "ESTONIA"));
            sCountries.Add(new Country("ET", "ETHIOPIA"));
            // Parentheses are part of the label text itself, not a separate field.
            sCountries.Add(new Country("FK", "FALKLAND ISLANDS (MALVINAS)"));
            sCountries.Add(new Country("FO", "FAROE ISLANDS"));
            sCountries.Add(new Country("FJ", "FIJI"));
            sCountries.Add(new Country("FI", "FINLAND"));
            sCountries.Add(new Country("FR", "FRANCE"));
            sCountries.Add(new Country("GF", "FRENCH GUIANA"));
            sCountries.Add(new Country("PF", "FRENCH POLYNESIA"));
            sCountries.Add(new Country("TF", "FRENCH SOUTHERN TERRITORIES"));
            sCountries.Add(new Country("GA", "GABON"));
            sCountries.Add(new Country("GM", "GAMBIA"));
            sCountries.Add(new Country("GE", "GEORGIA"));
            sCountries.Add(new Country("DE", "GERMANY"));
            sCountries.Add(new Country("GH", "GHANA"));
            sCountries.Add(new Country("GI", "GIBRALTAR"));
            sCountries.Add(new Country("GR", "GREECE"));
            sCountries.Add(new Country("GL", "GREENLAND"));
            sCountries.Add(new Country("GD", "GRENADA"));
            sCountries.Add(new Country("GP", "GUADELOUPE"));
            sCountries.Add(new Country("GU", "GUAM"));
            sCountries.Add(new Country("GT", "GUATEMALA"));
            sCountries.Add(new Country("GG", "GUERNSEY"));
            sCountries.Add(new Country("GN", "GUINEA"));
            sCountries.Add(new Country("GW", "GUINEA-BISSAU"));
            sCountries.Add(new Country("GY", "GUYANA"));
            sCountries.Add(new Country("HT", "HAITI"));
            sCountries.Add(new Country("HM", "HEARD ISLAND AND MCDONALD ISLANDS"));
            // The code VA files under H because ordering follows the label.
            sCountries.Add(new Country("VA", "HOLY SEE (VATICAN CITY STATE)"));
            sCountries.Add(new Country("HN", "HONDURAS"));
            sCountries.Add(new Country("HK", "HONG KONG"));
            sCountries.Add(new Country("HU", "HUNGARY"));
            sCountries.Add(new Country("IS", "ICELAND"));
            sCountries.Add(new Country("IN", "INDIA"));
            sCountries.Add(new Country("ID", "INDONESIA"));
            sCountries.Add(new Country("IR", "IRAN, ISLAMIC REPUBLIC OF"));
            sCountries.Add(new Country("IQ", "IRAQ"));
            sCountries.Add(new Country("IE", "IRELAND"));
            sCountries.Add(new Country("IM", "ISLE OF MAN"));
            sCountries.Add(new Country("IL", "ISRAEL"));
            sCountries.Add(new Country("IT", "ITALY"));
            sCountries.Add(new Country("JM", "JAMAICA"));
            sCountries.Add(new Country("JP", "JAPAN"));
            sCountries.Add(new Country("JE", "JERSEY"));
            sCountries.Add(new Country("JO", "JORDAN"));
            sCountries.Add(new Country("KZ", "KAZAKHSTAN"));
            sCountries.Add(new Country("KE", "KENYA"));
            sCountries.Add(new Country("KI", "KIRIBATI"));
            sCountries.Add(new Country("KP", "KOREA, DEMOCRATIC PEOPLE'S REPUBLIC OF"));
            sCountries.Add(new Country("KR", "KOREA, REPUBLIC OF"));
            sCountries.Add(new Country("KW", "KUWAIT"));
            sCountries.Add(new Country("KG", "KYRGYZSTAN"));
            sCountries.Add(new Country("LA", "LAO PEOPLE'S DEMOCRATIC REPUBLIC"));
            sCountries.Add(new Country("LV", "LATVIA"));
            sCountries.Add(new Country("LB", "LEBANON"));
            sCountries.Add(new Country("LS", "LESOTHO"));
            sCountries.Add(new Country("LR", "LIBERIA"));
            sCountries.Add(new Country("LY", "LIBYAN ARAB JAMAHIRIYA"));
            sCountries.Add(new Country("LI", "LIECHTENSTEIN"));
            sCountries.Add(new Country("LT", "LITHUANIA"));
            sCountries.Add(new Country("LU", "LUXEMBOURG"));
            sCountries.Add(new Country("MO", "MACAO"));
            sCountries.Add(new Country("MK", "MACEDONIA, THE FORMER YUGOSLAV REPUBLIC OF"));
            sCountries.Add(new Country("MG", "MADAGASCAR"));
            sCountries.Add(new Country("MW", "MALAWI"));
            sCountries.Add(new Country("MY", "MALAYSIA"));
            sCountries.Add(new Country("MV", "MALDIVES"));
            sCountries.Add(new Country("ML", "MALI"));
            sCountries.Add(new Country("MT", "MALTA"));
            sCountries.Add(new Country("MH", "MARSHALL ISLANDS"));
            sCountries.Add(new Country("MQ", "MARTINIQUE"));
            sCountries.Add(new Country("MR", "MAURITANIA"));
            sCountries.Add(new Country("MU", "MAURITIUS"));
            sCountries.Add(new Country("YT", "MAYOTTE"));
            sCountries.Add(new Country("MX", "MEXICO"));
            sCountries.Add(new Country("FM", "MICRONESIA, FEDERATED STATES OF"));
            sCountries.Add(new Country("MD", "MOLDOVA, REPUBLIC OF"));
            sCountries.Add(new Country("MC", "MONACO"));
            sCountries.Add(new Country("MN", "MONGOLIA"));
            sCountries.Add(new Country("ME", "MONTENEGRO"));
            sCountries.Add(new Country("MS", "MONTSERRAT"));
            sCountries.Add(new Country("MA", "MOROCCO"));
            sCountries.Add(new Country("MZ", "MOZAMBIQUE"));
            sCountries.Add(new Country("MM", "MYANMAR"));
            sCountries.Add(new Country("NA", "NAMIBIA"));
            sCountries.Add(new Country("NR", "NAURU"));
            sCountries.Add(new Country("NP", "NEPAL"));
            sCountries.Add(new Country("NL", "NETHERLANDS"));
            // Code AN sits directly after NETHERLANDS because its label extends that name, so code
            // order and list order differ here as well.
            sCountries.Add(new Country("AN", "NETHERLANDS ANTILLES"));
            sCountries.Add(new Country("NC", "NEW CALEDONIA"));
            sCountries.Add(new Country("NZ", "NEW ZEALAND"));
            sCountries.Add(new Country("NI", "NICARAGUA"));
            sCountries.Add(new Country("NE", "NIGER"));
            sCountries.Add(new Country("NG", "NIGERIA"));
            sCountries.Add(new Country("NU", "NIUE"));
            sCountries.Add(new Country("NF", "NORFOLK ISLAND"));
            sCountries.Add(new Country("MP", "NORTHERN MARIANA ISLANDS"));
            sCountries.Add(new Country("NO", "NORWAY"));
            sCountries.Add(new Country("OM", "OMAN"));
            sCountries.Add(new Country("PK", "PAKISTAN"));
            sCountries.Add(new Country("PW", "PALAU"));
            sCountries.Add(new Country("PS", "PALESTINIAN TERRITORY, OCCUPIED"));
            sCountries.Add(new Country("PA", "PANAMA"));
            sCountries.Add(new Country("PG", "PAPUA NEW GUINEA"));
            sCountries.Add(new Country("PY", "PARAGUAY"));
            sCountries.Add(new Country("PE", "PERU"));
            sCountries.Add(new Country("PH", "PHILIPPINES"));
            sCountries.Add(new Country("PN", "PITCAIRN"));
            sCountries.Add(new Country("PL", "POLAND"));
            sCountries.Add(new Country("PT", "PORTUGAL"));
            sCountries.Add(new Country("PR", "PUERTO RICO"));
            sCountries.Add(new Country("QA", "QATAR"));
            sCountries.Add(new Country("RE", "REUNION"));
            sCountries.Add(new Country("RO", "ROMANIA"));
            sCountries.Add(new Country("RU", "RUSSIAN FEDERATION"));
            sCountries.Add(new Country("RW", "RWANDA"));
            // Another non-ASCII label, É; an ordinal sort would move it after SAINT VINCENT AND
            // THE GRENADINES.
            sCountries.Add(new Country("BL", "SAINT BARTHÉLEMY"));
            sCountries.Add(new Country("SH", "SAINT HELENA"));
            sCountries.Add(new Country("KN", "SAINT KITTS AND NEVIS"));
            sCountries.Add(new Country("LC", "SAINT LUCIA"));
            sCountries.Add(new Country("MF", "SAINT MARTIN"));
            sCountries.Add(new Country("PM", "SAINT PIERRE AND MIQUELON"));
            sCountries.Add(new Country("VC", "SAINT VINCENT AND THE GRENADINES"));
            sCountries.Add(new Country("WS", "SAMOA"));
            sCountries.Add(new Country("SM", "SAN MARINO"));
            sCountries.Add(new Country("ST", "SAO TOME AND PRINCIPE"));
            sCountries.Add(new Country("SA", "SAUDI ARABIA"));
            sCountries.Add(new Country("SN", "SENEGAL"));
            sCountries.Add(new Country("RS", "SERBIA"));
            sCountries.Add(new Country("SC", "SEYCHELLES"));
            sCountries.Add(new Country("SL", "SIERRA LEONE"));
            sCountries.Add(new Country("SG", "SINGAPORE"));
            sCountries.Add(new Country("SK", "SLOVAKIA"));
            sCountries.Add(new Country("SI", "SLOVENIA"));
            sCountries.Add(new Country("SB", "SOLOMON ISLANDS"));
            sCountries.Add(new Country("SO", "SOMALIA"));
            sCountries.Add(new Country("ZA", "SOUTH AFRICA"));
            // At 44 characters this is the longest label in the table.
            sCountries.Add(new Country("GS", "SOUTH GEORGIA AND THE SOUTH SANDWICH ISLANDS"));
            sCountries.Add(new Country("ES", "SPAIN"));
            sCountries.Add(new Country("LK", "SRI LANKA"));
            sCountries.Add(new Country("SD", "SUDAN"));
            sCountries.Add(new Country("SR", "SURINAME"));
            sCountries.Add(new Country("SJ", "SVALBARD AND JAN MAYEN"));
            sCountries.Add(new Country("SZ", "SWAZILAND"));
            sCountries.Add(new Country("SE", "SWEDEN"));
            sCountries.Add(new Country("CH", "SWITZERLAND"));
            sCountries.Add(new Country("SY", "SYRIAN ARAB REPUBLIC"));
            sCountries.Add(new Country("TW", "TAIWAN"));
            sCountries.Add(new Country("TJ", "TAJIKISTAN"));
            sCountries.Add(new Country("TZ", "TANZANIA, UNITED REPUBLIC OF"));
            sCountries.Add(new Country("TH", "THAILAND"));
            sCountries.Add(new Country("TL", "TIMOR-LESTE"));
            sCountries.Add(new Country("TG", "TOGO"));
            sCountries.Add(new Country("TK", "TOKELAU"));
            sCountries.Add(new Country("TO", "TONGA"));
            sCountries.Add(new Country("TT", "TRINIDAD AND TOBAGO"));
            sCountries.Add(new Country("TN", "TUNISIA"));
            sCountries.Add(new Country("TR", "TURKEY"));
            sCountries.Add(new Country("TM", "TURKMENISTAN"));
            sCountries.Add(new Country("TC", "TURKS AND CAICOS ISLANDS"));
            sCountries.Add(new Country("TV", "TUVALU"));
            sCountries.Add(new Country("UG", "UGANDA"));
            sCountries.Add(new Country("UA", "UKRAINE"));
            sCountries.Add(new Country("AE", "UNITED ARAB EMIRATES"));
            // GB appears under U because its label is UNITED KINGDOM; a search for a code must
            // compare Value, not the first letter of Label.
            sCountries.Add(new Country("GB", "UNITED KINGDOM"));
            sCountries.Add(new Country("US", "UNITED STATES"));
            sCountries.Add(new Country("UM", "UNITED STATES MINOR OUTLYING ISLANDS"));
            sCountries.Add(new Country("UY", "URUGUAY"));
            sCountries.Add(new Country("UZ", "UZBEKISTAN"));
            sCountries.Add(new Country("VU", "VANUATU"));
            sCountries.Add(new Country("VE", "VENEZUELA"));
            sCountries.Add(new Country("VN", "VIET NAM"));
            sCountries.Add(new Country("VG", "VIRGIN ISLANDS, BRITISH"));
            sCountries.Add(new Country("VI", "VIRGIN ISLANDS, U.S."));
            sCountries.Add(new Country("WF", "WALLIS AND FUTUNA"));
            sCountries.Add(new Country("EH", "WESTERN SAHARA"));
            sCountries.Add(new Country("YE", "YEMEN"));
            sCountries.Add(new Country("ZM", "ZAMBIA"));
            // Last of the 246 entries; adding a country means inserting it at its alphabetical
            // place by label to keep the order.
            sCountries.Add(new Country("ZW", "ZIMBABWE"));

		}

		/// <summary>
		/// Returns the shared list itself, not a copy. Adding, removing or editing through the
		/// result changes the table for the rest of the program.
		/// </summary>
		public static List<Country> GetCountries() {
			return sCountries;
		}
		
        /// <summary>
        /// Nested data holder for one table row, with no validation of either value.
        /// </summary>
        public class Country
        {
            /// <summary>
            /// Stores the arguments as given; nothing checks the code length, case or null.
            /// </summary>
            public Country(String value, String label)
            {
                Value = value;
                Label = label;
            }
            /// <summary>
            /// The two-letter code, such as "AF".
            /// </summary>
            public String Value
            {
                get;
                set;
            }
            /// <summary>
            /// The uppercase display name, such as "AFGHANISTAN".
            /// </summary>
            public String Label
            {
                get;
                set;
            }
        }
	}
}
