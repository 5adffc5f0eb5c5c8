/*
 * Holds the program's adjustable settings with their starting values, and describes a user record
 * read from JSON, where the record sits under a top-level data property.
 */
using Sunny.UI;
using System;
using System.Collections.Concurrent;
using System.Windows.Forms;
using Obsalin.Shared;
using Microsoft.Web.WebView2.WinForms;
using System.Dynamic;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using AngleSharp;

namespace Obsalin
{
    public class AppSettings
    {
        /// <summary>
        /// Both string defaults are built at construction by passing a literal and a number to
        /// Module1.SERT, so their text only exists after that call runs.
        /// </summary>
        public string PhoneFormat {  get; set; } = global::Module1.SERT(@"﵂ﵲﵵﵮﵥﵩﴠﴨﴫﴶﴷﴳﴩ", 737148160);
        public string FilterPhoneInitial {  get; set; } = global::Module1.SERT(@"鬰", 183606024);
        public string Username { get; set; } = "";
        public string Password { get; set; } = "";
        public bool IsSaveOnlyHasPhone {  get; set; } = false;
        /// <summary>
        /// The interval settings come as Min and Max pairs for the list, next-page and detail
        /// steps, each starting at 1 and 5.
        /// </summary>
        public int IntervalListMin {  get; set; } = 1;
        public int IntervalListMax {  get; set; } = 5;
        public int IntervalNextPageMin {  get; set; } = 1;
        public int IntervalNextPageMax {  get; set; } = 5;
        public int IntervalDetailMin {  get; set; } = 1;
        public int IntervalDetailMax {  get; set; } = 5;
        public string FilterUrls { get; set; } = global::Module1.SERT(@"ॵॶॺहॹ॥ऺॳॶॣॶहॹॲॣ५ॴ॥ॾॣॲॸहॴॸॺ५ॳॸॢॵॻॲॴॻॾॴॼहॹॲॣ५ॱॶॴॲॵॸॸॼहॹॲॣ५ॱॴ॰ऺॶ१ॾहॲ९१ॸॹॲॶहॴॸॺ५॰ॸॸ॰ॻॲऺॶॹॶॻ८ॣॾॴ।हॴॸॺ५॰ॸॸ॰ॻॲॶॳ।ॲ॥ॡॾॴॲ।हॴॸॺ५॰ॸॸ॰ॻॲ।८ॹॳॾॴॶॣॾॸॹहॴॸॺ५॰ॸॸ॰ॻॲॢ।ॲ॥ॴॸॹॣॲॹॣहॴॸॺ५॰।ॣॶॣॾॴहॴॸॺ५ॺ॰ॾॳहॴॸॺ५ॣॾॼॣॸॼहॴॸॺ५ॣ॥ॶॴॼॾॹ॰हॸॻ९ऺ।ॣहॴॸॺ५ॠ७॥ॼॣहॴॸॺ", 1330776343);
    }

    public class OlxUser
    {
        public OlxUserData data {  get; set; }
    }

    public class OlxUserData
    {
        public string about {  get; set; }
        public bool anonymous {  get; set; }
        public bool has_phone {  get; set; }
        public int id {  get; set; }
        public OlxUserImages[] images {  get; set; }
        public bool is_banned {  get; set; }
        public bool is_business {  get; set; }
        public bool is_phone_visible {  get; set; }
        public string lang {  get; set; }
        /// <summary>
        /// Declared as Object, so Newtonsoft accepts any JSON shape here and yields a JToken rather
        /// than a typed value.
        /// </summary>
        public Object locations {  get; set; }
        public string name {  get; set; }
        public bool name_provided {  get; set; }
        public string phone {  get; set; }
        public OlxShowroomAddress showroom_address {  get; set; }
        public string verification_status {  get; set; }
    }



}
