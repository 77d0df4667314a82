namespace evleVex
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Reflection;
    using System.IO;
    using System.Globalization;
    using System.Windows.Interop;
    using System.Windows.Media.Imaging;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using System.Linq;
    using Autodesk.Revit.UI.Selection;
    using Autodesk.Revit.ApplicationServices;
    using System.Windows.Threading;
    using revit;
    using Autodesk.Revit.DB.Analysis;
    using Autodesk.Revit.UI.Events;
    
    public static class evolve
    {
        private static Units imperialUnits = new Units(UnitSystem.Imperial);
        private static Units metricUnits = new Units(UnitSystem.Metric);
        
        public static Options opsWithRefs = new Options()
        {
            ComputeReferences = true
        };
        public enum wallEndPoint
        {
            left, right
        }

        public enum nestedCurtainWallElementType
        {
            UGridlines, VGridlines, mullions
        }

        #region STRUCTS
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;

            public static implicit operator System.Drawing.Point(POINT point)
            {
                return new System.Drawing.Point(point.X, point.Y);
            }
        }
        #endregion
        #region COMPARERS
        public class duplicateCopyHandler : IDuplicateTypeNamesHandler
        {
            public DuplicateTypeAction OnDuplicateTypeNamesFound(DuplicateTypeNamesHandlerArgs args)
            {
                // When copying brings in type names that already exist, the types already in the
                // destination document are kept.
                return DuplicateTypeAction.UseDestinationTypes;
            }
        }
        public class warningErrorHandler : IFailuresPreprocessor
        {
            public FailureProcessingResult PreprocessFailures(FailuresAccessor data)
            {
                var failList = data.GetFailureMessages();
                // Every warning is deleted so the transaction commits silently. Errors are left in
                // place for Revit's normal handling.
                foreach (var failure in failList)
                {
                    var severity = failure.GetSeverity();

                    if (severity == FailureSeverity.Warning)
                    {
                        data.DeleteWarning(failure);
                    }
                }
                return FailureProcessingResult.Continue;
            }
        }
        public class xyzEqualityComparer : IEqualityComparer<XYZ>
        {
            public bool Equals(XYZ p, XYZ q)
            {
                // IsAlmostEqualTo uses a tolerance, but the hash below is built from a formatted
                // string. Two points that compare equal can still hash differently if their
                // formatted strings differ, and then hashed collections will not treat them as
                // duplicates.
                return p.IsAlmostEqualTo(q);
            }
            public int GetHashCode(XYZ p)
            {
                return JtUtil.PointString(p).GetHashCode();
            }
        }
        public class uniqueIdList : IEqualityComparer<ElementId[]>
        {
            public bool Equals(ElementId[] list1, ElementId[] list2)
            {
                // The ids are joined with a separator, so {1, 23} and {12, 3} stay apart.
                string a = String.Join(",", list1.Select(x => x.IntegerValue).ToArray());
                string b = String.Join(",", list2.Select(x => x.IntegerValue).ToArray());
                if (a == b)
                {
                    return true;
                }
                return false;
            }

            public int GetHashCode(ElementId[] obj)
            {
                // The hash is the sum of the ids, which is independent of order. Arrays that
                // Equals treats as equal always produce the same sum, because they have the same
                // digit string only when the ids agree.
                return obj.Select(x => x.IntegerValue).Sum().GetHashCode();
            }
        }
        public class uniqueTypeList : IEqualityComparer<Element[]>
        {
            public bool Equals(Element[] list1, Element[] list2)
            {
                // Type ids are joined with a separator, as in uniqueIdList.
                string a = String.Join(",", list1.Select(x => x.GetTypeId().IntegerValue).ToArray());
                string b = String.Join(",", list2.Select(x => x.GetTypeId().IntegerValue).ToArray());
                if (a == b)
                {
                    return true;
                }
                return false;
            }

            public int GetHashCode(Element[] obj)
            {
                return obj.Select(x => x.GetTypeId().IntegerValue).Sum().GetHashCode();
            }
        }
        public class verticalSort : IComparer<BoundingBoxXYZ>
        {
            public int Compare(BoundingBoxXYZ x, BoundingBoxXYZ y)
            {
                // The midpoint of the Max-to-Min segment is the box centre. The boxes are ordered
                // by the Z of that centre, lowest first.
                Line av = Line.CreateBound(x.Max, x.Min);
                Line bv = Line.CreateBound(y.Max, y.Min);
                XYZ a = av.Evaluate(.5, true);
                XYZ b = bv.Evaluate(.5, true);

                if (a.Z > b.Z)
                {
                    return 1;
                }
                else
                {
                    if (b.Z > a.Z)
                    {
                        return -1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
        }
        public class sortInDirectionBB : System.Collections.Generic.IComparer<BoundingBoxXYZ>
        {
            readonly XYZ _refDir;

            public sortInDirectionBB(XYZ inputDir)
            {
                _refDir = inputDir;
            }

            public int Compare(BoundingBoxXYZ x, BoundingBoxXYZ y)
            {
                Line av = Line.CreateBound(x.Max, x.Min);
                Line bv = Line.CreateBound(y.Max, y.Min);
                XYZ a = av.Evaluate(.5, true);
                XYZ b = bv.Evaluate(.5, true);

                // The offset between the box centres is projected onto the reference direction, so
                // boxes sort by their position along that direction. Boxes at equal positions
                // compare as 0.
                double value = (a - b).DotProduct(_refDir);

                if (value > 0)
                    return 1;
                else if (value < 0)
                    return -1;
                else
                    return 0;
            }
        }
        public class sortInDirectionXYZ : System.Collections.Generic.IComparer<XYZ>
        {
            readonly XYZ _refDir;

            public sortInDirectionXYZ(XYZ inputDir)
            {
                _refDir = inputDir;
            }

            public int Compare(XYZ x, XYZ y)
            {
                // Points are ordered by their projection onto the reference direction. When the
                // points differ only perpendicular to it, they compare as equal.
                double value = (x - y).DotProduct(_refDir);

                if (value > 0)
                    return 1;
                else if (value < 0)
                    return -1;
                else
                    return 0;
            }
        }
        public class curtainWallSelectionFilter : ISelectionFilter
        {
            public bool AllowElement(Autodesk.Revit.DB.Element elem)
            {
                // The category is matched by its display name "Walls", and the cast assumes every
                // element in that category is a Wall.
                if (elem.Category.Name == "Walls" && ((Wall)elem).CurtainGrid != null)
                {
                    return true;
                }
                return false;
            }

            public bool AllowReference(Reference reference, XYZ position)
            {
                return false;
            }
        }
        public class linkedCurtainWallSelectionFilter : ISelectionFilter
        {
            Document doc;
            public linkedCurtainWallSelectionFilter(Document document)
            {
                doc = document;
            }

            public bool AllowElement(Autodesk.Revit.DB.Element elem)
            {
                return true;
            }

            public bool AllowReference(Reference reference, XYZ position)
            {
                // This assumes the picked reference belongs to a RevitLinkInstance whose link
                // document is loaded. A reference to a host element makes temp null here.
                var temp = doc.GetElement(reference) as RevitLinkInstance;
                Document tempDoc = temp.GetLinkDocument();
                Wall elem = tempDoc.GetElement(reference.LinkedElementId) as Wall;

                if (elem != null && elem.Category.Name == "Walls" && elem.CurtainGrid != null)
                {
                    return true;
                }
                return false;
            }
        }
        public class allCurtainWallSelectionFilter : ISelectionFilter
        {
            public bool AllowElement(Autodesk.Revit.DB.Element elem)
            {
                // If the element is in "Walls" but is not a Wall, the as-cast gives null and
                // accessing CurtainGrid throws.
                if (elem.Category.Name == "Walls" && (elem as Wall).CurtainGrid != null)
                {
                    return true;
                }
                return false;
            }

            public bool AllowReference(Reference reference, XYZ position)
            {
                return true;
            }
        }
        public class faceSelectionFilter : ISelectionFilter
        {
            public bool AllowElement(Autodesk.Revit.DB.Element elem)
            {
                return true;
            }

            public bool AllowReference(Reference reference, XYZ position)
            {
                // Only references to surfaces are accepted, so edges, points and whole elements
                // cannot be picked.
                if (reference.ElementReferenceType.Equals(ElementReferenceType.REFERENCE_TYPE_SURFACE))
                    return true;
                else
                    return false;
            }
        }
        public class viewportSelectionFilter : ISelectionFilter
        {
            public bool AllowElement(Element elem)
            {
                if (elem is Viewport)
                {
                    return true;
                }
                return false;
            }

            public bool AllowReference(Reference reference, XYZ position)
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// A value of -1 means no analysis result schema is registered yet. paintGeometryAVF resets
        /// it to -1 when the current field manager does not know it. It starts at 0.
        /// </summary>
        public static int schemaId = 0;

        #region methods

        #region assemblyManagement
        /// <summary>
        /// Generates a composite hash number from 3 hash numbers, given that the input type overides IConvertible (i.e. double, int, etc.)
        /// </summary>
        /// <typeparam name="T">Input type that overides IConvertible (i.e. double, int, etc.)</typeparam>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        public static int generateTypHash<T>(T x, T y, T z) where T : IConvertible
        {
            // Each component is mixed in with its own multiplier, so swapping x and y normally
            // changes the result. Overflow wraps around inside unchecked instead of throwing.
            unchecked // Overflow is fine, just wrap
            {
                int hash = 17;
                hash = hash * 23 + x.GetHashCode();
                hash = hash * 47 + y.GetHashCode();
                hash = hash * 59 + z.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Takes an assembly of interest, the string of the resource (embedded resources preferably)
        /// intended to be saved onto the users computer, as well as the filepaths involved.
        /// USE CASE: once in a while, you will need something saved onto the users computer because
        /// its not supported to store it in the application database (app.config), and you can't install
        /// it with the project. This is done by embedding the resource and calling this function to store
        /// it onto the users harddrive.
        /// </summary>
        /// <param name="a">Assembly (default): in this scenario Assembly.GetExecutingAssembly()</param>
        /// <param name="resourcePath">The namespace.foldername of the resource (the root path is default)</param>
        /// <param name="resourceName">The name and extension of the resource</param>
        /// <param name="pathToStreamTo">The desired path storage path on the computer aka. the place you intend
        /// to store it</param>
        /// <returns></returns>
        public static string downloadResourceFromDLL(Assembly a, string resourcePath, string resourceName, string pathToStreamTo)
        {
            //data validation, addin resource path isnt prepended by a '.'
            if (!resourcePath.EndsWith("."))
            {
                resourcePath = resourcePath + ".";
            }

            //builds the full name of the given resource (aka. ensures proper path is used)
            string fullResourcePath = resourcePath + resourceName;

            //uses the assembly object to generate a stream and read the resource.
            Stream s = a.GetManifestResourceStream(fullResourcePath);

            //If the target directory doesn't exist, make it exist
            if (!Directory.Exists(pathToStreamTo))
            {
                Directory.CreateDirectory(pathToStreamTo);
            }

            //data validation - adds endslash to the end of the custom filepath.
            if (!pathToStreamTo.EndsWith(@"\") || !pathToStreamTo.EndsWith("/"))
            {
                pathToStreamTo = pathToStreamTo + @"\";
            }

            //stream to and overwrite the existing resource to the given path
            using (s)
            using (FileStream fs = new FileStream(pathToStreamTo + resourceName, FileMode.Create))
            {
                // The stream is copied one byte at a time, up to its Length.
                // GetManifestResourceStream returns null for an unknown resource name, and that
                // makes s.Length throw.
                for (int i = 0; i < s.Length; i++)
                {
                    fs.WriteByte((byte)s.ReadByte());
                }

                fs.Close();

                //return the full file path
                return fs.Name;
            }
        }

        /// <summary>
        /// Returns the current directory containing running assembly file.
        /// </summary>
        /// <returns></returns>
        public static string getAssemblyDirectory()
        {
            UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            return Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
        }

        /// <summary>
        /// Returns the current version of the executing assembly as a string.
        /// USEFUL_FOR: letting end users know about what assembly they are running
        /// </summary>
        /// <returns></returns>
        public static string getAssemblyVersionStr()
        {
            System.Version ver = getAssemblyVersion();
            return $"{ver}";
        }

        /// <summary>
        /// Returns the current version of the executing assembly.
        /// </summary>
        /// <returns></returns>
        public static System.Version getAssemblyVersion()
        {
            Assembly addInDll = Assembly.GetExecutingAssembly();
            AssemblyName addInName = addInDll.GetName();
            System.Version curVersion = addInName.Version;

            return curVersion;
        }

        /// <summary>
        /// Returns the name and version of the assembly currently in use as a string.
        /// </summary>
        /// <returns></returns>
        public static string getAssemblyName()
        {
            string assemblyName = Assembly.GetExecutingAssembly().GetName().FullName;
            // Any() on a string tests whether it has characters, so the short Name is used only
            // when FullName is empty.
            if (!assemblyName.Any())
            {
                return Assembly.GetExecutingAssembly().GetName().Name;
            }
            return assemblyName;
        }

        /// <summary>
        /// Returns a System.Drawing.Point representing the X and Y coordinates of the cursor relative to screen coordinates.
        /// </summary>
        /// <returns></returns>
        public static System.Drawing.Point getCursorPosition()
        {
            POINT lpPoint;
            // GetCursorPos fills the struct with screen coordinates. POINT must keep sequential
            // layout with two ints to match the native structure. The return value is ignored, so
            // a failed call yields whatever the struct held.
            GetCursorPos(out lpPoint);
            return lpPoint;
        }

        [DllImport("user32.dll", SetLastError = false)]
        internal static extern bool GetCursorPos(out POINT lpPoint);
        #endregion

        #region conversions

        /// <summary>
        /// Returns the delta of a given numeric range bound by a minimum and maximum value given a specified step.
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="step"></param>
        /// <returns></returns>
        public static IEnumerable<double> Range(double min, double max, double step)
        {
            double i = min;
            for (; i <= max; i += step)
                yield return i;
            // Range yields min, min+step, ... while the value stays at or below max, then yields
            // max as a final item unless the loop ended exactly one step past max. With min 0, max
            // 1 and step 0.3 it yields 0, 0.3, 0.6, 0.9 and then 1. A step of zero or less never
            // ends the loop when min is at or below max.
            if (i != max + step)
                yield return max;
        }

        ///<summary>
        /// Creates a 64 bit hash from a string value. Can be used to give a specific name to a 
        /// Revit ElementId (integer). This method creates a unique ID that is always the same for a given text value.
        ///</summary>
        ///<param name="strText">The text to hash.</param>
        ///<returns>A 64 bit integer hash.</returns>
        public static long GetInt64HashCode(string strText)
        {
            long hashCode = 0;
            if (!string.IsNullOrEmpty(strText))
            {
                //Unicode Encode Covering all characterset
                byte[] byteContents = Encoding.Unicode.GetBytes(strText);
                SHA256CryptoServiceProvider hashText = new SHA256CryptoServiceProvider();
                byte[] hashText1 = hashText.ComputeHash(byteContents);
                //32Byte hashText separate
                //hashCodeStart = 0~7  8Byte
                //hashCodeMedium = 8~23  8Byte
                //hashCodeEnd = 24~31  8Byte
                //and Fold
                long hashCodeStart = BitConverter.ToInt64(hashText1, 0);
                long hashCodeMedium = BitConverter.ToInt64(hashText1, 8);
                long hashCodeEnd = BitConverter.ToInt64(hashText1, 24);
                hashCode = hashCodeStart ^ hashCodeMedium ^ hashCodeEnd;
            }
            return hashCode;
        }

        /// <summary>
        /// Converts a string dictionary to json (in a string format).
        /// Note: This method sorts alphabetically based on the Key of the dictionary!
        /// E.g. => { "key" : "value", "key2" : "value2", "key3" : "value3" }
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static string formatDictAsJson(Dictionary<string, string> d)
        {
            //format dictionary input into alphabetically
            List<string> keys = new List<string>(d.Keys);
            keys.Sort();

            List<string> values = new List<string>(keys.Count);
            foreach (string key in keys)
            {
                values.Add(string.Format("\"{0}\" : \"{1}\"", key, d[key]));
            }

            return "{" + string.Join(", ", values) + "}";
        }

        /// <summary>
        /// Take a bitmap (image) and convert it to a Bitmap Source
        /// (so we can easily display it in XAML or whatever application we need it in)
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public static BitmapSource convertFromImage(System.Drawing.Bitmap image)
        {
            return Imaging.CreateBitmapSourceFromHBitmap(
                    image.GetHbitmap(),
                    IntPtr.Zero,
                    System.Windows.Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());
        }

        /// <summary>
        /// Takes a list of chars, puts them in a stringbuilder and returns the
        /// built string as one consisting string. THROWS AN ERROR IF STRING BUILDER IS FED A NULL VALUE!!
        /// </summary>
        /// <param name="charSequence"></param>
        /// <returns></returns>
        public static string stringBuilderChars(IEnumerable<char> charSequence)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in charSequence)
            {
                sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Just adds two private NewLine strings together
        /// </summary>
        /// <returns></returns>
        public static string doubleLineBreak()
        {
            return Environment.NewLine + Environment.NewLine;
        }

        /// <summary>
        /// A method that attempts to increment alphanumeric strings so that numbers always incriment the numeric component of the string,
        /// and letters incriment the alphabetic componenet of the string.
        /// NOTE: Strings here can be heavily variable - could be Drawing number, a room number, or whatever. This should work as long as 
        /// drawing number or whatever string contains some sort of alphabetic and/or numeric char in them.
        /// </summary>
        /// <param name="stringToIncriment"></param>
        /// <returns></returns>
        public static string incrimentAlphanumString(string stringToIncriment)
        {
            //check to verify a null value wasn't used as a drawing number.
            if (stringToIncriment == null || stringToIncriment == "")
            {
                return "";
            }

            //Separate string into parts.
            string stringPrefix = "";
            string stringSuffix = "";
            string stringToParse = stringToIncriment;
            // Only the last character decides whether the string is treated as a number or as
            // letters.
            bool isNumbers = Char.IsDigit(stringToIncriment.Last());
            bool isLetters = Char.IsLetter(stringToIncriment.Last());

            //First do a quick for loop to save or edit the string affix.
            if (!(isNumbers) && !(isLetters))  //check to see if the affix should be removed
            {
                //go through the given string backwards and save off any affix characters
                for (int i = stringToIncriment.Length - 1; i >= 0; i--)
                {
                    //once we've passed the affix, we should store/remove the suffix.(we also need to know if it is a number or class of character)
                    if (Char.IsDigit(stringToIncriment[i]) || Char.IsLetter(stringToIncriment[i]))
                    {
                        //save off the suffix, and remove it from the targeted drawing number for parsing (keep track of the new strings true type value)
                        stringSuffix = stringToIncriment.Substring(i + 1);
                        stringToIncriment = stringToIncriment.Substring(0, i + 1);

                        //update indicators to better reflect the characters in the desired string to parse
                        isNumbers = Char.IsDigit(stringToIncriment.Last());
                        isLetters = Char.IsLetter(stringToIncriment.Last());
                        break;
                    }
                }

                //throw an error if the string had no prefix or suffix
                if (stringSuffix.Length == 0)
                {
                    throw new ArgumentException("Given string contains no alphanumeric charecters, and therefore cannot be incrimented", "stringToIncriment");
                }
            }

            //now that we've stripped away any affix chars, proceed to process the string, but 
            //save off a prefix in case any need to be saved through the entire pass.
            for (int i = stringToIncriment.Length - 1; i >= 0; i--)
            {
                //only parse characters as long as they are numeric of type or non-numeric of type
                if ((isNumbers && !(Char.IsDigit(stringToIncriment[i]))) || (isLetters && !(Char.IsLetter(stringToIncriment[i]))))
                {
                    //save off the targeted string to parse
                    stringToParse = stringToIncriment.Substring(i + 1);
                    //save off the string preffix as a character array and convert it back into a string variable
                    stringPrefix = stringToIncriment.Substring(0, i + 1);
                    break;
                }
                else
                {
                    if (i == 0)
                    {
                        stringToParse = stringToIncriment;
                    }
                }
            }

            //proceed to incriment the string based on what type characters it contains (underlying assumption is that all chars are of type A-Z or of type 0 - 9)
            string stringToReturn;
            if (isNumbers)
            {
                // Int32.Parse limits the numeric part to int range, and a run of more digits than
                // that throws.
                stringToReturn = (Int32.Parse(stringToParse) + 1).ToString(); //incriment the string as a whole
                //verify that the incrimented string wasn't losing digits that it shouldnt (results in extra zeros sometimes)
                if (stringToReturn.Length < stringToParse.Length)
                {
                    int paddingLength = (stringToParse.Length) - stringToReturn.Length;
                    for (int i = 0; i < paddingLength; i++)
                    {
                        stringToReturn = '0' + stringToReturn;
                    }
                }
            }
            else
            {
                // Case is taken from the last letter only. Mixed case such as "Ab" comes back all
                // upper case.
                Boolean isAllLower = char.IsLower(stringToParse.Last());
                stringToReturn = incrimentStringOfCapitalLetters(stringToParse.ToUpper());
                if (isAllLower)
                {
                    stringToReturn = stringToReturn.ToLower();
                }
            }

            return stringPrefix + stringToReturn + stringSuffix;
        }

        /// <summary>
        /// Check's if a string has any alphanumeric characters
        /// </summary>
        /// <param name="stringToCheck"></param>
        /// <returns></returns>
        public static bool doesStringHaveAnyAlphanumChars(string stringToCheck)
        {
            foreach (char c in stringToCheck)
            {
                // Only ASCII letters and digits count here, unlike the Char.IsLetter checks
                // elsewhere.
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9'))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Fully incriments a string of up just capital letters in a way that does what excel would do.
        /// E.g. 'AA' will incriment to 'AB', and 'AZ' will incriment to 'BA'. Throws argument exception if input string isn't all capital leters
        /// in the A-Z range.
        /// </summary>
        /// <param name="stringOfCapitalLettersToIncriment"></param>
        /// <returns></returns>
        public static string incrimentStringOfCapitalLetters(string stringOfCapitalLettersToIncriment)
        {
            //check to verify the input was actually a string of capital letters in the 'A' - 'Z' range
            foreach (char c in stringOfCapitalLettersToIncriment)
            {
                // Char.IsUpper also accepts non-ASCII capitals, so such letters pass this check
                // even though the message asks for A-Z.
                if (!(Char.IsLetter(c)) || !Char.IsUpper(c))
                {
                    throw new ArgumentException("Input must be string consisting of only capital letters A-Z", "stringOfCapitalLettersToIncriment");
                }
            }

            //first verify no need to incriment the whole array
            if (stringOfCapitalLettersToIncriment.Last() != 'Z') //case where the last letter isn't a 'Z'
            {
                char incrimentedCharacter = (char)(Convert.ToUInt16(stringOfCapitalLettersToIncriment.Last()) + 1); //just incriment the last character
                string incrimentedAlphaString = stringOfCapitalLettersToIncriment.Remove(stringOfCapitalLettersToIncriment.Length - 1) + incrimentedCharacter.ToString();
                return incrimentedAlphaString;
            }
            else //when the last letter is a 'Z'
            {
                //Need to go through the string and incriment all the characters BUT use some logic to handle the 'Z' to 'A' cases
                List<char> alphabet = new List<char>();
                foreach (char c in stringOfCapitalLettersToIncriment)
                {
                    alphabet.Add(c);
                }
                // The carry goes right to left: each 'Z' becomes 'A' and the next character to the
                // left is incremented. When every character is 'Z', an extra 'A' is prepended, so
                // "ZZ" becomes "AAA".
                for (int i = alphabet.Count - 1; i >= 0; i--)
                {
                    if (alphabet[i] != 'Z')
                    {
                        alphabet[i]++;
                        break;
                    }
                    else
                    {
                        alphabet[i] = 'A';
                        //check if at first position, if so insert an 'A' instead of updating the alphabet index.
                        if (i == 0)
                        {
                            alphabet.Insert(0, 'A');
                        }
                    }
                }

                //now go through the string and convert it to one full string.
                string incrimentedString = "";
                foreach (char c in alphabet)
                {
                    incrimentedString = incrimentedString + c;
                }

                return incrimentedString;
            }
        }
        #endregion

        #region prettyPrinting
        /// <summary>
        /// Converts a string from came case to sentence case (e.g. came case > Came Case)
        /// </summary>
        /// <param name="textToConvert"></param>
        /// <returns></returns>
        public static string ConvertCameCaseToSentenceCase(string textToConvert) // "camelCaseText" -> "Camel Case Text"
        {
            // Every capital letter gets a space before it and is lowered, and then the first
            // character is upper-cased. The input must not be empty.
            string newText = Regex.Replace(textToConvert, @"\p{Lu}", m => " " + m.Value.ToLowerInvariant());
            return char.ToUpperInvariant(newText[0]) + newText.Substring(1);
        }

        /// <summary>
        /// Converts a string from came case to title case (e.g. came case > Came Case)
        /// </summary>
        /// <param name="textToConvert"></param>
        /// <returns></returns>
        public static string ConvertCameCaseToTitleCase(string textToConvert) // "camelCaseText" -> "Camel Case Text"
        {
            // Capitals get a space before them but keep their case. A string that starts with a
            // capital gains a leading space, and that space is left at index 0.
            string newText = Regex.Replace(textToConvert, @"\p{Lu}", m => " " + m?.ToString());
            return char.ToUpperInvariant(newText[0]) + newText.Substring(1);
        }
        #endregion

        #region stringValidation
        /// <summary>
        /// Returns true if any character in the string has alpha characters (i.e.[a-zA-Z])
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool containsAlpha(this string s)
        {
            foreach (char c in s)
            {
                if (Char.IsLetter(c))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same as base but takes a list of characters to ignore
        /// </summary>
        /// <param name="s"></param>
        /// <param name="charsToIgnore"></param>
        /// <returns></returns>
        public static bool containsAlpha(this string s, IList<char> charsToIgnore)
        {
            foreach (char c in s)
            {
                if (charsToIgnore.Contains(c))
                {
                    continue;
                }

                if (Char.IsLetter(c))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true if a string contains a symbol (e.g. '+', '>', etc.)
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool containsSymbol(this string s)
        {
            foreach (char c in s)
            {
                if (Char.IsSymbol(c))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same as base but takes a list of characters to ignore
        /// </summary>
        /// <param name="s"></param>
        /// <param name="charsToIgnore"></param>
        /// <returns></returns>
        public static bool containsSymbol(this string s, IList<char> charsToIgnore)
        {
            foreach (char c in s)
            {
                if (charsToIgnore.Contains(c))
                {
                    continue;
                }

                if (Char.IsSymbol(c))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if a string contains punctuation - with exclusion
        /// e.g. "360,555,-32" contains punctuation, but if they inputted ',' as their char to ignore
        /// it superceedes the '-' punctuation
        /// </summary>
        /// <param name="s"></param>
        /// <param name="ignoreChar"></param>
        /// <returns></returns>
        public static bool containsPunc(this string s, char ignoreChar)
        {
            foreach (char c in s)
            {
                if (ignoreChar.Equals(c))
                {
                    continue;
                }

                if (Char.IsPunctuation(c))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if a string contains punctuation.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool containsPunc(this string s)
        {
            foreach (char c in s)
            {
                if (Char.IsPunctuation(c))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same as base but takes a list of characters to ignore
        /// </summary>
        /// <param name="s"></param>
        /// <param name="charsToIgnore"></param>
        /// <returns></returns>
        public static bool containsPunc(this string s, IList<char> charsToIgnore)
        {
            foreach (char c in s)
            {
                if (charsToIgnore.Contains(c))
                {
                    continue;
                }

                if (Char.IsPunctuation(c))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region stringAndListManipulation
        /// <summary>
        /// Takes a list of strings and divides them into chunks of size n.
        /// </summary>
        /// <param name="allStrings"></param>
        /// <param name="n"></param>
        /// <returns></returns>
        public static IEnumerable<IEnumerable<string>> chopList(this IEnumerable<string> allStrings, int n)
        {
            // Count() enumerates the source once, and each chunk's Skip/Take enumerates it again
            // later. The source must therefore give the same items on every pass, and n must be
            // positive or the loop never ends.
            var total = allStrings.Count();

            IList<IEnumerable<string>> choppedList = new List<IEnumerable<string>>();
            for (int start = 0; start < total; start += n)
            {
                choppedList.Add(allStrings.Skip(start).Take(n));
            }

            return choppedList;
        }

        /// <summary>
        /// Similar to .Why not include this basic string method which doesn't exist by default?
        /// </summary>
        /// <param name="source"></param>
        /// <param name="toCheck"></param>
        /// <param name="comp"></param>
        /// <returns></returns>
        public static bool Contains(this string source, string toCheck, StringComparison comp)
        {
            // A null source gives null, and null >= 0 is false, so a null source returns false.
            return source?.IndexOf(toCheck, comp) >= 0;
        }

        /// <summary>
        /// Replaces a string with another either caseInsensitive (default) or via caseSensitive replacement
        /// </summary>
        /// <param name="source"></param>
        /// <param name="find"></param>
        /// <param name="replace"></param>
        /// <param name="caseSens"></param>
        /// <returns></returns>
        public static string Replace(this string source, string find, string replace, bool caseSens)
        {
            if (caseSens)
            {
                return source.Replace(find, replace);
            }
            else
            {
                // find and replace are escaped, so characters like '.', '(' or '$' are taken as
                // plain text.
                return Regex.Replace(source, Regex.Escape(find), replace.Replace("$", "$$"), RegexOptions.IgnoreCase);
            }
        }
        #endregion

        #region angMath
        /// <summary>
        /// Get the description attribute of a Enum (if available).
        /// </summary>
        /// <returns></returns>
        public static string GetDescription<T>(this T e) where T : IConvertible
        {
            if (e is Enum)
            {
                Type type = e.GetType();
                // Casting to int in the foreach loop limits this to enums with an int-compatible
                // underlying type.
                foreach (int val in Enum.GetValues(type))
                {
                    if (val == e.ToInt32(CultureInfo.InvariantCulture))
                    {
                        MemberInfo[] memInfo = type.GetMember(type.GetEnumName(val));
                        if (memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() is DescriptionAttribute descriptionAttribute)
                            return descriptionAttribute.Description;
                    }
                }
            }

            return e.ToString();
        }

        /// <summary>
        /// Convert angle to radians.
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static double angle2Rads(double angle)
        {
            double conv = Math.PI / 180.0d;
            return angle * conv;
        }

        /// <summary>
        /// Convert radians to angle.
        /// </summary>
        /// <param name="rads"></param>
        /// <returns></returns>
        public static double rads2Angle(double rads)
        {
            double conv = 180.0d / Math.PI;
            return conv * rads;
        }

        /// <summary>
        /// Conv feet to inches.
        /// </summary>
        /// <param name="feet"></param>
        /// <returns></returns>
        public static double ftToIn(double feet)
        {
            return feet * 12;
        }

        /// <summary>
        /// Convert inches to feet.
        /// </summary>
        /// <param name="inches"></param>
        /// <returns></returns>
        public static double inToFt(double inches)
        {
            return inches / 12;
        }

        /// <summary>
        /// Converts given inches to Feet and Inches
        /// </summary>
        /// <param name="inches"></param>
        /// <returns>Tuple({Feet},{Inches})</returns>
        public static Tuple<int, double> toFeetInches(double inches)
        {
            // For negative input, % keeps the sign while Floor rounds down. -6 inches therefore
            // gives (-1, -6) rather than (-1, 6).
            double fin = inches % 12;
            int feet = (int)Math.Floor(inches / 12.0d);
            Tuple<int, double> tlp = new Tuple<int, double>(feet, fin);

            return tlp;
        }

        /// <summary>
        /// Tests whether the distance between
        /// two real numbers is less than or equal
        /// to the given tolerance.
        /// </summary>
        public static bool isAlmostEqual(double a, double b, double tolerance = 1e-06)
        {
            // The comparison is strictly less than, so a difference equal to the tolerance counts
            // as unequal.
            if (Math.Abs(a - b) < tolerance)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true if the given number is
        /// equal to zero within the given tolerance.
        /// </summary>
        public static bool isAlmostZero(double x, double tolerance = 1e-06)
        {
            return isAlmostEqual(x,0, tolerance);
        }

        /// <summary>
        /// returns the inverse cotangent
        /// </summary>
        /// <param name="x"></param>
        public static double Acot(double x)
        {
            //Sign of number (i.e. positive or negative)
            double signX = (x < 0) ? -1 : 1;

            //Finds inverse tangent rads
            double inverseTangent = Math.Atan(x);

            //halfPI is equal to 90 degrees in this coordinate system
            double halfPI = Math.PI / 2;

            //requires additional calculation because cot x always = 1/tan x
            double inverseCot = (signX * halfPI) - inverseTangent;

            return inverseCot;
        }
        #endregion

        #region interpolation
        /// <summary>
        /// Maps a value to a new scale
        /// </summary>
        /// <param name="value"></param>
        /// <param name="minRange1"></param>
        /// <param name="maxRange1"></param>
        /// <param name="minRange2"></param>
        /// <param name="maxRange2"></param>
        /// <returns></returns>
        public static double map(double value, double minRange1, double maxRange1, double minRange2, double maxRange2)
        {
            // Equal source bounds divide by zero. Mapping 5 from [0,10] to [100,200] gives 150.
            return minRange2 + (value - minRange1) * ((maxRange2 - minRange2) / (maxRange1 - minRange1));
        }

        /// <summary>
        /// Round to a multiple of interval
        /// </summary>
        /// <param name="value"></param>
        /// <param name="interval"></param>
        /// <returns></returns>
        public static double roundTo(double value, double interval)
        {
            // Math.Round uses banker's rounding at exact halves. 2.5 with interval 1 gives 2, and
            // 3.5 gives 4.
            value /= interval;
            value = Math.Round(value);
            value *= interval;

            return value;
        }

        /// <summary>
        /// Returns the angle of a 2d unit vector
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static double angleOf2dUnitVector(double x, double y)
        {
            // the quadrants.. but using angles..
            return Math.Atan2(y, x);
        }
        #endregion

        #region listManagement
        /// <summary>
        /// Removes almost duplicates within a list.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static List<double> removeAlmostDuplicates(this List<double> list, double tolerance)
        {
            List<double> ProcessedList = new List<double>();
            foreach (var d in list)
            {
                // if it is almost duplicate to any of the items of processed list..
                bool isAlmostDuplicate = false;
                foreach (var sd in ProcessedList)
                {
                    // ... determine if it is almost duplicate..
                    if (isAlmostEqual(d, sd, tolerance))
                        isAlmostDuplicate = true;
                }

                // ... and if not, add it to the results..
                if (!isAlmostDuplicate)
                    ProcessedList.Add(d);
            }

            return ProcessedList;
        }

        /// <summary>
        /// Shifts the given list to the left by X (shiftBy) amount.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="shiftBy"></param>
        /// <returns></returns>
        public static List<T> ShiftLeft<T>(this List<T> list, int shiftBy)
        {
            // When the shift is as large as the list or larger, the same list instance comes back
            // unchanged. Otherwise a new list is returned.
            if (list.Count <= shiftBy)
                return list;
            else
            {

                // Get the part of the list starting after the items to shift out..
                List<T> shiftedList = list.GetRange(shiftBy, (list.Count - shiftBy));

                // ..add on the items being shifted, so to avoid data loss..
                shiftedList.AddRange(list.GetRange(0, shiftBy));

                return shiftedList;
            }
        }

        /// <summary>
        /// Shifts the given list to the right by X (shiftBy) amount.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="shiftBy"></param>
        /// <returns></returns>
        public static List<T> ShiftRight<T>(this List<T> list, int shiftBy)
        {
            if (list.Count <= shiftBy)
                return list;
            else
            {
                // Get the last items of the list, which are shifted to the front..
                List<T> shiftedList = list.GetRange(list.Count - shiftBy, shiftBy);

                // ..add on rest of the original items as part of the shift, so to avoid data loss..
                shiftedList.AddRange(list.GetRange(0, list.Count - shiftBy));

                return shiftedList;
            }
        }

        //Sorts a given list by a second list.
        public static IEnumerable<TResult> SortBy<TResult, TKey>(this IEnumerable<TResult> itemsToSort, IEnumerable<TKey> sortKeys, Func<TResult, TKey> matchFunc)
        {
            // The result follows the order of sortKeys. Items with no matching key are dropped,
            // and duplicate keys repeat the item.
            return sortKeys.Join(itemsToSort, key => key, matchFunc, (key, iitem) => iitem);
        }

        /// <summary>
        /// Joins a string list (IEnumerable<string>) via comma deliniation.
        /// </summary>
        /// <param name="strings"></param>
        /// <returns></returns>
        public static string stringListToCSV(IEnumerable<string> strings)
        {
            string stringCSV = "";

            foreach (string s in strings)
            {
                stringCSV = stringCSV + s + ",";
            }
            // TrimEnd also removes commas that belong to the last value or values.
            stringCSV = stringCSV.TrimEnd(',');

            return stringCSV;
        }

        /// <summary>
        /// Returns true when the list holds at least one item and all of its items are equal.
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static bool AreAllSame<T>(this IEnumerable<T> list)
        {
            return list.Any() && list.Distinct().Count() == 1;
        }
        #endregion

        #region geometry
        /// <summary>
        /// Finds a Revit element host to a given sketch plane via the model curve passed as an argument.
        /// Method attempts by first filtering out all elements that do not bounding box pass through the
        /// model curve passed into the method. Additionally, any element type that is a sketch plane is removed.
        /// Once elements have been returned, iterates through each element and returns the first element with a
        /// face at the model curves location. If no such element exists, return NULL.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="mc"></param>
        /// <returns>Element/Null</returns>
        public static Element findSketchPlaneHost(Document doc, ModelCurve mc)
        {
            Curve c = mc.GeometryCurve;
            XYZ normal = mc.SketchPlane.GetPlane().Normal;
            XYZ midPointDir = revit.XYZMath.FindDirection(c.GetEndPoint(0), c.Evaluate(.5, true));
            // The search box is widened sideways and offset along the plane normal by one unit
            // each way, so a host face can fall inside even if it touches the curve.
            XYZ widthDir = normal.CrossProduct(midPointDir); //crosses normal of target face with mid point direction to create width component to search box
            XYZ startPt = c.GetEndPoint(0) + normal - widthDir; //creates starting point based off normal, end point and half width dim
            XYZ endPt = c.GetEndPoint(1) - normal + widthDir.Multiply(1); //creates ending point for search box based off normal, endpoint, and half width dim

            //create first bounding box filter to search within.
            XYZ xyzMin, xyzMax;
            constructBoundingBoxFromTwoPoints(startPt, endPt, out xyzMin, out xyzMax);

            //construct max and min
            Outline outline = new Outline(xyzMin, xyzMax);

            //search within outline for elements and build bb filter
            BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(outline, .25);
            List<Element> allElementsInBb =
                new FilteredElementCollector(doc)
                .WherePasses(filter)
                .ToList()
                .Where(x => !(x is ModelCurve)).ToList();

            //return the first element with a face at the curve, if no elements come back return NULL
            Element retElem = null;
            foreach (Element e in allElementsInBb)
            {
                if (!(e is SketchPlane) && getFaceFamilyInstance(e, c.Evaluate(.5, true)) != null)
                {
                    retElem = e;
                    break;
                }
            }

            return retElem;
        }

        /// <summary>
        /// Given two 3D Points, this method finds the smallest and largest point of an axis aligned bounding box formed from the two given input points, and
        /// returns a BoundingBoxXYZ that has the min (samllest) and max (largest) BB points per the smallest and greatest distance in the XYZ axes.
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="finalMin"></param>
        /// <param name="finalMax"></param>
        public static BoundingBoxXYZ constructBoundingBoxFromTwoPoints(XYZ pt1, XYZ pt2, out XYZ finalMin, out XYZ finalMax)
        {
            //first pass, determine the smallest values of all three axis.
            double minX = pt1.X < pt2.X ? pt1.X : pt2.X;
            double minY = pt1.Y < pt2.Y ? pt1.Y : pt2.Y;
            double minZ = pt1.Z < pt2.Z ? pt1.Z : pt2.Z;

            finalMin = new XYZ(minX, minY, minZ);

            //second pass, determine the greatest values of all three axis.
            double maxX = pt1.X > pt2.X ? pt1.X : pt2.X;
            double maxY = pt1.Y > pt2.Y ? pt1.Y : pt2.Y;
            double maxZ = pt1.Z > pt2.Z ? pt1.Z : pt2.Z;

            finalMax = new XYZ(maxX, maxY, maxZ);

            BoundingBoxXYZ outputBB = new BoundingBoxXYZ();
            outputBB.Max = finalMax;
            outputBB.Min = finalMin;
            return outputBB;
        }

        /// <summary>
        /// A method to union solids - recursive (iterative) in nature. In other words this method handles
        /// any number of solids provided. Pretty easy to understand recursion pattern from the code.
        /// </summary>
        /// <param name="solids"></param>
        /// <returns></returns>
        public static Solid solidByUnion(List<Solid> solids)
        {
            // The list is folded from the right: the first solid is unioned with the union of the
            // rest. An empty list makes First() throw.
            if (solids.Count > 2)
            {
                //method operates in a recursive loop - its a little hard to debug because... well it IS recursive.
                List<Solid> trimmedSolidsList = solids.GetRange(1, solids.Count - 1).ToList(); //get a new temp sub list of the solids, minus the first index
                Solid solid1 = solids[0];   //set first Index as solid1
                Solid solid2 = solidByUnion(trimmedSolidsList); //recursive call to determine other solids
                Solid solidUnion = BooleanOperationsUtils.ExecuteBooleanOperation(solid1, solid2, BooleanOperationsType.Union); //union solids
                return solidUnion;  //the recursion is now complete
            }
            else
            {
                if (solids.Count == 1)
                {
                    return solids.First();  //if count is 1 then the recursion has ended, send the base case solid back to the base case call
                }

                //this is the base case, basically if the method only gets 2 solids as input.
                Solid solid1 = solids[0];   //index at 0 based on only 2 items in list.
                Solid solid2 = solids[1];
                Solid solidUnion = BooleanOperationsUtils.ExecuteBooleanOperation(solid1, solid2, BooleanOperationsType.Union); //union solids
                return solidUnion;  //return union solid
            }
        }

        /// <summary>
        /// Given an input element, this method returns its 3D geometry as a solid.
        /// </summary>
        /// <param name="ele"></param>
        /// <returns></returns>
        public static Solid getSolidGeometry(Element ele)
        {
            Options op = new Options();
            op.ComputeReferences = true;

            //Search the entire element for all solids and return the first one that is found.
            Solid oSolid = null;
            foreach (GeometryObject geomObject in ele.get_Geometry(op))
            {
                //Revit Native Elements support geometry instances (i.e. an instance of the geometry of a given element - the exact same shape - e.g. 2 of the same doors)
                if (geomObject.GetType() == typeof(GeometryInstance))
                {
                    //Datatype enumerator
                    var dtEnum = ((GeometryInstance)geomObject).GetInstanceGeometry().GetEnumerator();

                    //Cast the enumerator to a solid
                    dtEnum.MoveNext();
                    oSolid = dtEnum.Current as Solid;

                    //Check for solid count - returns {0} when object is a face; a curve or point is no solid
                    while ((oSolid == null || oSolid.Faces.Size == 0) && dtEnum.MoveNext())
                    {
                        oSolid = dtEnum.Current as Solid;
                    }
                }

                //check to see if the geometry object is a solid
                if (geomObject.GetType() == typeof(Solid))
                {
                    oSolid = geomObject as Solid;
                }
            }

            return oSolid;
        }
        
        /// <summary>
        /// A fairly simple method that takes two input lines and returns the 
        /// intersecting points as an IList collection of XYZ points. If two lines are co-linear or don't intersect,
        /// this method will return an empty list.
        /// </summary>
        /// <param name="c"></param>
        /// <param name="v"></param>
        public static IList<XYZ> findIntersectionsWithCurves(Curve c, Curve v)
        {
            IList<XYZ> ptsInCommon = new List<XYZ>();
            IntersectionResultArray iResult;
            // Only an Overlap result reads the points. Disjoint, subset and equal results give an
            // empty list.
            if (c.Intersect(v, out iResult) == SetComparisonResult.Overlap)
            {
                foreach (IntersectionResult iR in iResult)
                {
                    ptsInCommon.Add(iR.XYZPoint);
                }
            }

            return ptsInCommon;
        }

        /// <summary>
        /// Gets all curves in a curve loop and calculates potential intersecting points, this method nests the
        /// findIntersectionsWithCurves() method. Returns a XYZ List of all possible intersecting points.
        /// </summary>
        /// <param name="l"></param>
        /// <param name="edgeCurves"></param>
        public static List<XYZ> findIntersectionsWithCurveLoop(Curve l, CurveLoop edgeCurves)
        {
            List<XYZ> ptsInCommon = new List<XYZ>();
            foreach (Curve c in edgeCurves)
            {
                ptsInCommon.AddRange(findIntersectionsWithCurves(c, l));
            }

            return ptsInCommon;
        }

        /// <summary>
        /// Ground rule of this method is that it will always assume the array comes first in the first index of the collection given.
        /// This methodology REQUIRES a direction! This method takes a previously created model curve (c), copy count, distance increment and direction
        /// and applies to that of a cllimnar array ALONG the given curve direction. You cannot use the method to make an array across a given direction [e.g rows].
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="c"></param>
        /// <param name="count"></param>
        /// <param name="dist"></param>
        /// <param name="dir"></param>
        public static ICollection<ElementId> arrayCurve(Document doc, ModelCurve c, int count, double dist, XYZ dir)
        {
            ICollection<ElementId> idsForNewArray = new List<ElementId>();

            // The loop starts at 1 because the original curve is the first member, so count - 1
            // copies are made. Each copy is placed i * dist along the normalized direction.
            for (int i = 1; i < count; i++)
            {
                XYZ var = dir.Normalize() * dist * i; //multiply directional vector by the distance, by the incrimented count of the copy offset.
                foreach (ElementId id in ElementTransformUtils.CopyElement(doc, c.Id, var)) //incriment offset by the identity variable
                {
                    idsForNewArray.Add(id); //save the element to the collector of new identities
                }
            }

            return idsForNewArray;
        }

        /// <summary>
        /// Returns the geometry curves of the inputted list of grid elements
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="ids"></param>
        public static ICollection<Curve> getGridLineSegments(Document doc, IEnumerable<ElementId> ids)
        {
            IList<Curve> c = new List<Curve>();
            foreach (ElementId id in ids)
            {
                var t = doc.GetElement(id);

                // Every id must be a CurtainGridLine, or the cast throws.
                var ts = ((CurtainGridLine)t).AllSegmentCurves;
                foreach (Curve c2 in ts)
                {
                    c.Add(c2);
                }
            }
            return c;
        }

        /// <summary>
        /// Takes a given curve and input numberPts per curve, returns an XYZ list of evenly spaced points along
        /// a given curve based on points provided.
        /// </summary>
        /// <param name="c"></param>
        /// <param name="numberPts"></param>
        public static IList<XYZ> pointsAlongCurve(Curve c, int numberPts)
        {
            XYZ startPt = c.Evaluate(0, true);
            XYZ endPt = c.Evaluate(1, true);
            IList<XYZ> interpPts = new List<XYZ>();
            interpPts.Add(startPt);
            // numberPts must be at least 2. With 1 the step is infinite and only the two endpoints
            // come back. Floating-point drift can add or drop a point before the end value 1.
            double interpVal = (1.0 / (numberPts - 1));
            double currentVal = interpVal;
            while (currentVal < 1)
            {
                XYZ pt = c.Evaluate(currentVal, true);
                interpPts.Add(pt);
                currentVal += interpVal;
            }
            interpPts.Add(endPt);
            return interpPts;
        }

        /// <summary>
        /// Determines if a given Revit line via input parameter is vertical based on XY coordinates
        /// Throws exception if the inputed line is unbound or if the line is not in the XY plane
        /// </summary>
        /// <param name="line"></param>
        public static bool Is2DLineVertical(Line line)
        {
            if (!(line.IsBound))
            {
                throw new ArgumentException("Line must be bound", "line");
            }

            if (!IsLineInXYPlane(line))
            {
                throw new ArgumentException("Line must be in the XY plane (Z=0)", "line");
            }

            // A vertical line keeps the same X at both ends. Both tests use a tolerance of 1e-6.
            return isAlmostEqual(line.GetEndPoint(0).X, line.GetEndPoint(1).X);
        }

        /// <summary>
        /// Determines if a given Revit Line via input parameter is horizontal based on XY coordinates.
        /// Throws an exception if the input line is unbound or if the line is not in the XY plane
        /// </summary>
        /// <param name="line"></param>
        public static bool Is2DLineHorizontal(Line line)
        {
            if (!(line.IsBound))
            {
                throw new ArgumentException("Line must be bound", "line");
            }

            if (!IsLineInXYPlane(line))
            {
                throw new ArgumentException("Line must be in the XY plane (Z=0)", "line");
            }

            return isAlmostEqual(line.GetEndPoint(0).Y, line.GetEndPoint(1).Y);
        }

        /// <summary>
        /// Determines if a Revit line is orthagonal - throws Exceptions if Line is unbound or if line is not in XY
        /// Plane
        /// </summary>
        /// <param name="line"></param>
        public static bool Is2DLineOrthagonal(Line line)
        {
            if (!(line.IsBound))
            {
                throw new ArgumentException("Line must be bound", "line");
            }

            if (!IsLineInXYPlane(line))
            {
                throw new ArgumentException("Line must be in the XY plane (Z=0)", "line");
            }

            return (Is2DLineVertical(line) || Is2DLineHorizontal(line));
        }

        /// <summary>
        /// Determines if a given 3D Revit line is in the XY plane (i.e. Z=0)
        /// </summary>
        /// <param name="line"></param>
        /// <returns>True or false</returns>
        public static bool IsLineInXYPlane(Line line)
        {
            if (!(line.IsBound))
            {
                throw new ArgumentException("Line must be bound", "line");
            }

            // Both endpoints must lie within 1e-6 of Z = 0. Lines in other horizontal planes are
            // rejected.
            if (!(isAlmostZero(line.GetEndPoint(0).Z, 1e-06) && isAlmostZero(line.GetEndPoint(1).Z, 1e-06)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Set the active doc workplane to a given reference.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="plane"></param>
        public static void setActiveWorkPlaneReferenced(Document doc, Reference plane)
        {
            using (Transaction tx = new Transaction(doc))
            {
                // When the caller already has a transaction open, this one is never started and
                // the change becomes part of the caller's transaction. Commit runs only for the
                // local one.
                if (!(doc.IsModifiable))
                {
                    tx.Start("Set Workplane");
                }
                SketchPlane ske = SketchPlane.Create(doc, plane);
                doc.ActiveView.SketchPlane = ske;
                doc.Regenerate();
                if (tx.HasStarted())
                {
                    tx.Commit();
                }
            }
        }

        /// <summary>
        /// Set the active workplane in a given document to some sketchplane you already have in another view
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="sp"></param>
        public static void setActiveWorkPlane(Document doc, SketchPlane sp)
        {
            using (Transaction tx = new Transaction(doc))
            {
                if (!(doc.IsModifiable))
                {
                    tx.Start("Set Workplane");
                }
                doc.ActiveView.SketchPlane = sp;
                doc.Regenerate();
                if (tx.HasStarted())
                {
                    tx.Commit();
                }
            }
        }

        /// <summary>
        /// Sets the active workplane via a plane object in a specified document
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="plane"></param>
        public static void setActiveWorkPlane(Document doc, Plane plane)
        {
            using (Transaction tx = new Transaction(doc))
            {
                if (!doc.IsModifiable)
                {
                    tx.Start("Set Workplane");
                }

                SketchPlane ske = SketchPlane.Create(doc, plane);
                doc.ActiveView.SketchPlane = ske;
                doc.Regenerate();
                if (tx.HasStarted())
                {
                    tx.Commit();
                }
            }
        }
        #endregion

        #region parameters

        /// <summary>
        /// Returns the value of Revit Paramater given input param: either double, int, or string
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static string parameterToString(Parameter p)
        {
            string output = "null";
            if (p != null)
            {
                switch (p.StorageType)
                {
                    case StorageType.Double:
                        // Doubles are written in internal units with at most four decimals.
                        // ElementIds are written as their integer value.
                        output = p.AsDouble().ToString("0.####");
                        break;
                    case StorageType.ElementId:
                        output = p.AsElementId().IntegerValue.ToString();
                        break;
                    case StorageType.Integer:
                        output = p.AsInteger().ToString();
                        break;
                    case StorageType.None:
                        output = "none";
                        break;
                    case StorageType.String:
                        output = p.AsString();
                        break;
                }
            }
            return output;
        }

        /// <summary>
        /// A method to add shared paramaters
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="famMan"></param>
        /// <param name="groupName"></param>
        /// <param name="paramsToAdd"></param>
        public static void addSharedParams(Document doc, FamilyManager famMan, string groupName, IEnumerable<string> paramsToAdd)
        {
            using (Transaction tx = new Transaction(doc))
            {
                tx.Start("Add Shared Parameters");
                foreach (var paramter in paramsToAdd)
                {
                    try
                    {
                        ExternalDefinition ed = getExternalDefinition(doc, paramter, groupName);
                        if (ed != null)
                        {
                            // Each shared parameter is added as an instance parameter in its own
                            // group. A failure for one parameter shows a dialog and the loop moves
                            // on to the next.
                            var newPam = famMan.AddParameter(ed, ed.ParameterGroup, true);
                        }
                    }
                    catch
                    {
                        showMessage("Error - Loading Shared Parameter", "Cannot load the " + paramter + " shared parameter. Verify shared parameter's path.");
                        continue;
                    }
                }
                tx.Commit();
            }
        }

        /// <summary>
        /// Method to get external definition of a shared paramater "family"
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="param"></param>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public static ExternalDefinition getExternalDefinition(Document doc, string param, string groupName)
        {
            Application app = doc.Application;
            // This returns null when the file path is missing. A missing group name makes the
            // indexer give null and throws. Only a missing definition name returns null quietly.
            if (File.Exists(app.SharedParametersFilename))
            {
                ExternalDefinition oED =
                    app.OpenSharedParameterFile()
                        .Groups[groupName]
                        .Definitions[param] as ExternalDefinition;

                if (oED != null)
                {
                    return oED;
                }
                return null;
            }
            return null;
        }
        #endregion

        #region userInterface
        /// <summary>
        /// This is used for dispatching UI operations that cannot be performed in the UI thread. This
        /// error comes in with revit UI has functions that cannot access the main UI thread of Revit.
        /// 
        /// The Revit UI thread is single threaded and allows access only through Revit's external application,
        /// (which is a command from Revit "context"). This method essntially generates the closest Revit
        /// can get to multithreaded access - except it still uses the Revit UI thread and dispatches for sanitization.
        /// The work - task oriented methods can then dispatch Revit UI functions for more advanced things, like
        /// you know, an external applications - which wasn't expected to be developed.
        /// </summary>
        /// <param name="action"></param>
        /// <causes>InvalidOperationException if on different thread</causes>
        public static void dispatcherInvoke(Action action)
        {
            Dispatcher dispatchObject = Autodesk.Windows.ComponentManager.Ribbon.Dispatcher;
            // Work already on the ribbon dispatcher thread runs inline. Otherwise Invoke blocks
            // until the action finishes there. If there is no dispatcher, the action is skipped
            // silently.
            if (dispatchObject != null && dispatchObject.CheckAccess())
            {
                // We're already on the Dispatcher thread.
                action?.Invoke();
            }
            else
            {
                // Invoke the callback on the Dispatcher thread.
                dispatchObject?.Invoke(action);
            }
        }
        #endregion

        #region links and documents

        /// <summary>
        /// This Revit context method gets all the rvt link instances for the doc passed as argument. Returns an IEnumerable of external file reference
        /// givne all linked model instances. This method essentially returns the information about the link without the link necessarily having to be
        /// loaded into Revit from a model context.
        /// </summary>
        /// <param name="_document">must be non-null</param>
        public static IEnumerable<ExternalFileReference> getExternalFileReferences(Document _document)
        {
            var linkCollector = new FilteredElementCollector(_document);
            linkCollector.OfClass(typeof(RevitLinkType));

            return linkCollector.Select(x => x.GetExternalFileReference());
        }

        /// <summary>
        /// A method to get linked documents from a loaded Revit document
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static IEnumerable<Document> getLinkedDocuments(Document doc)
        {
            //Get a list of all the external file references linked to the current model
            IEnumerable<ExternalFileReference> references = getExternalFileReferences(doc);

            //Convert the file name path to be the same as the Document.PathName (file path key)
            IEnumerable<string> linkedFileNames = references.Select(x => ModelPathUtils.ConvertModelPathToUserVisiblePath(x.GetAbsolutePath()));

            //Collect the loaded documents already in the current application, that also match the file paths of the linked documents
            return doc.Application.Documents.Cast<Document>().Where(d => linkedFileNames.Any(fileName => d.PathName.Equals(fileName)));
        }

        /// <summary>
        /// Method to get the element a reference points to inside a Revit link
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="selection"></param>
        public static Element getElementFromLinkElement(Document doc, Reference selection)
        {
            RevitLinkInstance elementFromSelection = doc.GetElement(selection) as RevitLinkInstance;
            return elementFromSelection.GetLinkDocument().GetElement(selection.LinkedElementId);
        }

        /// <summary>
        /// Gets all the rvt link instances (i.e. the wrappers for the doc that is linked).
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<RevitLinkInstance> getRvtLinkIntances(Document doc)
        {
            List<RevitLinkInstance> rvtLinkIntances = new List<RevitLinkInstance>();
            foreach (Element f in new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_RvtLinks))
            {
                if (f is RevitLinkInstance)
                {
                    rvtLinkIntances.Add((RevitLinkInstance)f);
                }
            }

            return rvtLinkIntances;
        }

        /// <summary>
        /// A method to get a Revit Document instance (of type RVTLinkInstance) via passed argument to the method.
        /// </summary>
        /// <param name="_doc"></param>
        /// <param name="rvtLinkInstance"></param>
        /// <returns></returns>
        public static Document getRevitLinkInstanceDocument(Document _doc, RevitLinkInstance rvtLinkInstance)
        {
            Document linkedDoc = null;

            foreach (Document d in _doc.Application.Documents)
            {
                // This is a title-within-name substring match, so a shorter title that appears
                // inside another link's name can match the wrong document.
                if (rvtLinkInstance.Name.Contains(d.Title))
                {
                    linkedDoc = d;
                    break;
                }
            }

            return linkedDoc;
        }

        #endregion

        #region alerts and messages
        /// <summary>
        /// Shows a simple message dialog with a title and a message.
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        public static void showMessage(string title, string message)
        {
            TaskDialog t = new TaskDialog(title);
            t.MainInstruction = message;
            t.TitleAutoPrefix = false;
            t.Show();
        }

        /// <summary>
        /// Generates a nice looking message with extra detail (be sure seperate your \n  with Environment.Newline; or doubleLineBreak()
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="details"></param>
        public static void showMessage(string title, string message, string details)
        {
            TaskDialog t = new TaskDialog(title);
            t.MainInstruction = message;
            t.TitleAutoPrefix = false;
            t.ExpandedContent = details;
            t.Show();
        }

        /// <summary>
        /// This method produces a popup with a yes or no result, return result via TaskDialogResult object.
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="details"></param>
        /// <param name="defaultChoice"></param>
        /// <returns>TaskDialogResult</returns>
        public static TaskDialogResult showMessageYesNo(string title, string message, string details = null, TaskDialogResult defaultChoice = TaskDialogResult.Yes)
        {
            TaskDialog yesNoPopup = new TaskDialog("Yes / No Popup");
            yesNoPopup.Title = title;
            yesNoPopup.MainInstruction = message;
            yesNoPopup.AllowCancellation = false;
            if (details != null && details != "")
            {
                yesNoPopup.ExpandedContent = details;
            }
            yesNoPopup.CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No;
            yesNoPopup.DefaultButton = defaultChoice;
            TaskDialogResult popupChoice = yesNoPopup.Show();

            return popupChoice;
        }

        /// <summary>
        /// This method is capable of producing a popup with up to 4 separate choices. Choices beyond the fourth are not shown.
        /// Returns the chosen string, or null if no choice was made.
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="choices"></param>
        /// <returns>string</returns>
        public static string showMessageWithChoices(string title, string message, List<string> choices, string seeDetailsText = null)
        {
            TaskDialog choicePopup = new TaskDialog("Popup with Choices");
            choicePopup.Title = title;
            choicePopup.MainInstruction = message;

            if (seeDetailsText != null)
            {
                choicePopup.ExpandedContent = seeDetailsText;
            }

            for (int i = 0; i < choices.Count; i++)
            {
                if (i < 4)
                {
                    // Command link ids count up from CommandLink1, so result CommandLink1 + i maps
                    // back to choices[i]. Only the first four choices can be shown.
                    choicePopup.AddCommandLink(TaskDialogCommandLinkId.CommandLink1 + i, choices[i]);
                }
                else
                {
                    break;
                }
            }

            TaskDialogResult chosenValReturn = choicePopup.Show();
            // A cancelled dialog or no choice matches none of the ids and gives null.
            for (int i = 0; i < 4; i++)
            {
                if (chosenValReturn == TaskDialogResult.CommandLink1 + i)
                {
                    return choices[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Generates a properly formatted exception error - use this method rather than the base method as it generates
        /// a nicely stacked error so you know what's going on.
        /// </summary>
        /// <param name="e"></param>
        public static void showExceptionError(Exception e)
        {
            TaskDialog err = new TaskDialog("Error!");
            err.TitleAutoPrefix = false;
            err.MainContent = e.Message + Environment.NewLine + "Stack trace:" + Environment.NewLine + e.StackTrace;
            err.Show();
        }
        #endregion

        #region dimensions
        /// <summary>
        /// Returns the size of something formatted into unit measurements (i.e. inches)
        /// </summary>
        /// <param name="size"></param>
        /// <param name="precision"></param>
        /// <returns></returns>
        public static string formatSizeInches(double size, double precision = (1.0 / 256.0))
        {
            FormatValueOptions options = new FormatValueOptions();
            // Sizes are in Revit internal feet. The default precision rounds to 1/256 inch and no
            // symbol is shown.
            FormatOptions formatOptions = new FormatOptions(DisplayUnitType.DUT_FRACTIONAL_INCHES, UnitSymbolType.UST_NONE, precision);
            options.SetFormatOptions(formatOptions);
            return UnitFormatUtils.Format(imperialUnits, UnitType.UT_Length, size, false, true, options);
        }

        /// <summary>
        /// Returns the size of something formatted into unit measurements (i.e. cubic inches) with precision and symbol options
        /// </summary>
        /// <param name="size"></param>
        /// <param name="precision"></param>
        /// <returns></returns>
        public static string formatSizeCubicInches(double size, double precision = 1.0)
        {
            FormatValueOptions options = new FormatValueOptions();
            FormatOptions formatOptions = new FormatOptions(DisplayUnitType.DUT_CUBIC_INCHES, UnitSymbolType.UST_IN_SUP_3, precision);
            options.SetFormatOptions(formatOptions);
            return UnitFormatUtils.Format(imperialUnits, UnitType.UT_Volume, size, false, true, options);
        }

        /// <summary>
        /// Given own decimal unit conversions, and unit CONVERST TO feet and inches. Inputs modifiable be even decimal conversions, e.g 2.35643
        /// or decimal feet inches to convert to decimal inches as well.
        /// </summary>
        /// <param name="size"></param>
        /// <param name="precision"></param>
        /// <param name="unitType"></param>
        /// <returns></returns>
        public static string formatSizeFeetAndInches(double size, double precision = (1.0 / 192.0), DisplayUnitType unitType = DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES)
        {
            FormatValueOptions options = new FormatValueOptions();
            FormatOptions formatOptions = new FormatOptions(unitType, UnitSymbolType.UST_NONE, precision);
            options.SetFormatOptions(formatOptions);
            return UnitFormatUtils.Format(imperialUnits, UnitType.UT_Length, size, false, true, options);
        }

        /// <summary>
        /// Converts input fractional inches to decimal.
        /// </summary>
        /// <param name="size"></param>
        /// <param name="precision"></param>
        /// <returns></returns>
        public static double fracInchesToDecimal(string size, double precision = (1.0 / 192.0))
        {
            ValueParsingOptions options = new ValueParsingOptions();
            FormatOptions formatOptions = new FormatOptions(DisplayUnitType.DUT_FRACTIONAL_INCHES, UnitSymbolType.UST_NONE, precision);
            options.SetFormatOptions(formatOptions);

            // A bare number is read in inches, as the options above say. When parsing fails,
            // double.Parse of the raw text throws on non-numeric input.
            double output;
            bool parsed = UnitFormatUtils.TryParse(imperialUnits, UnitType.UT_Length, size, options, out output);
            if (parsed)
            {
                return output;
            }
            else
            {
                return double.Parse(size);
            }
        }

        /// <summary>
        /// Converts a string of input feet units or inch units to inches decimal
        /// </summary>
        /// <param name="size"></param>
        /// <param name="precision"></param>
        /// <returns></returns>
        public static double feetToInchesInchInput(string size, double precision = (1.0 / 16.0))
        {
            ValueParsingOptions vpo = new ValueParsingOptions();
            FormatOptions formatOptions = new FormatOptions(DisplayUnitType.DUT_FRACTIONAL_INCHES, UnitSymbolType.UST_NONE, precision);
            vpo.SetFormatOptions(formatOptions);

            double output;
            string errorMsg;
            bool parsed = UnitFormatUtils.TryParse(imperialUnits, UnitType.UT_Length, size, vpo, out output, out errorMsg);
            if (parsed)
            {
                return output;
            }
            else
            {
                // This retry depends on the exact English error message text. On a match, the
                // input is prefixed with '=' and parsed as a formula.
                if (errorMsg.StartsWith("Enter a value or a formula starting with"))
                {
                    size = "=" + size;

                    double output2;
                    string errorMsg2;
                    bool parsed2 = UnitFormatUtils.TryParse(imperialUnits, UnitType.UT_Length, size, vpo, out output2, out errorMsg2);

                    if (parsed2)
                    {
                        return output2;
                    }
                    else
                    {
                        showMessage("Wrong Format", errorMsg2);
                    }
                }

                // Any parse failure falls back to 1, which cannot be told apart from a real result
                // of 1.
                return 1;
            }
        }

        /// <summary>
        /// Converts string based text (from user) in cubic feet inches format to cubic inches decimal formatting
        /// </summary>
        /// <param name="size"></param>
        /// <param name="precision"></param>
        /// <returns></returns>
        public static double cubicInchesToDecimal(string size, double precision = (1.0 / 16.0))
        {
            FormatValueOptions options = new FormatValueOptions();
            FormatOptions formatOptions = new FormatOptions(DisplayUnitType.DUT_CUBIC_INCHES, UnitSymbolType.UST_IN_SUP_3, precision);
            options.SetFormatOptions(formatOptions);

            double output;
            bool parsed = UnitFormatUtils.TryParse(imperialUnits, UnitType.UT_Volume, size, out output);
            if (parsed)
            {
                return output;
            }
            else
            {
                return double.Parse(size);
            }
        }
        #endregion

        #region selection
        /// <summary>
        /// Get the face reference of an element at a given point
        /// </summary>
        /// <param name="uidoc"></param>
        /// <param name="ptOnFace"></param>
        /// <returns></returns>
        public static Reference getFaceReferenceAtPoint(UIDocument uidoc, XYZ ptOnFace)
        {
            Document doc = uidoc.Document;
            View activeView = uidoc.ActiveGraphicalView;
            XYZ viewDirection = activeView.ViewDirection;
            // The ray starts 1000 feet back along the view direction and shoots toward the point,
            // so the nearest hit is the first face in front of the viewer.
            XYZ nearPlanePt = ptOnFace + 1000 * viewDirection;

            // The inverted filter keeps every category except OST_CLines.
            ElementCategoryFilter fams = new ElementCategoryFilter(BuiltInCategory.OST_CLines, true);

            // ReferenceIntersector needs a 3D view, so the first non-template 3D view is used when
            // the active view is not one.
            View3D view3d = activeView as View3D ?? get3dView(doc);

            ReferenceIntersector refIntersector = new ReferenceIntersector(fams, FindReferenceTarget.Face, view3d);
            refIntersector.FindReferencesInRevitLinks = false;

            var faceRefElementIntersector = refIntersector.FindNearest(nearPlanePt, -viewDirection);

            return faceRefElementIntersector?.GetReference();
        }

        public static Reference getEdgeReferenceAtPoint(UIDocument uidoc, XYZ ptOnEdge)
        {
            Document doc = uidoc.Document;
            View activeView = uidoc.ActiveGraphicalView;
            XYZ viewDirection = activeView.ViewDirection;
            XYZ nearPlanePt = ptOnEdge + 1000 * viewDirection;

            ElementCategoryFilter fams = new ElementCategoryFilter(BuiltInCategory.OST_Lines, false);

            View3D view3d = activeView as View3D ?? get3dView(doc);

            ReferenceIntersector refIntersector = new ReferenceIntersector(fams, FindReferenceTarget.Curve, view3d);
            refIntersector.FindReferencesInRevitLinks = false;

            var faceRefElementIntersector = refIntersector.FindNearest(nearPlanePt, -viewDirection);

            return faceRefElementIntersector?.GetReference();
        }

        /// <summary>
        /// Creates an angled dimension given two lines - difficult to build method!
        /// Note: Pretty quick execution - re-engineered to be fast with just a little extra code.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="view"></param>
        /// <param name="firstLine"></param>
        /// <param name="secondLine"></param>
        /// <returns></returns>
        public static AngularDimension CreateAngledDimension(Document doc, View view, DetailLine firstLine, DetailLine secondLine, double radius = 1.0)
        {
            //Get Line References from the two intersecting detail lines
            List<DetailLine> allLines = new List<DetailLine>() { firstLine, secondLine };
            IList<Reference> lineRefs = allLines.Select(dl => dl.GeometryCurve.Reference).ToList();

            //Also get a default angled dimension type from document so that it prints accurately to the sheet
            DimensionType dimType = doc.GetElement(getDefaultAngularDimensionType(doc)) as DimensionType;

            //Get the first line and second line as a operable Curve object
            Curve l1 = firstLine.GeometryCurve;
            Curve l2 = secondLine.GeometryCurve;

            //Short ciruit the method being run if the two lines do not intersect
            l1.MakeUnbound();
            l2.MakeUnbound();

            IntersectionResultArray iResult;
            if (l1.Intersect(l2, out iResult) != SetComparisonResult.Overlap)
            {
                throw new ArgumentException("The given lines do not intersect", "firstLine & secondLine");
            }

            //Get the index 0 of the iresult array and save of the intersection pt
            XYZ intPt = iResult[0].XYZPoint;

            //Note: Now run a for each statement to calculate the start and endpoints of the submitted lines relative to the intersection point
            List<XYZ> dimEndPts = new List<XYZ>();
            foreach (DetailLine dl in allLines)
            {
                XYZ p0 = dl.GeometryCurve.GetEndPoint(0);
                XYZ p1 = dl.GeometryCurve.GetEndPoint(1);

                double d0 = p0.DistanceTo(intPt);
                double d1 = p1.DistanceTo(intPt);

                // For each line, the endpoint farther from the intersection is used, so the
                // dimension arc opens toward the lines' extents.
                if (d0 > d1)
                {
                    dimEndPts.Add(p0);
                }
                else
                {
                    dimEndPts.Add(p1);
                }
            }

            //Now produce vectors from these two points by subtracting the intersection point from the endpoints.
            XYZ d1pre = dimEndPts[0].Subtract(intPt).Normalize().Multiply(radius);
            XYZ d2pre = dimEndPts[1].Subtract(intPt).Normalize().Multiply(radius);

            //Now we have the vectors we need to make a vector offset as an arc
            //Transforms are the best method I can think of to maintain the direction at a more extreme case that is a general method - check to see if redundant
            Transform d1Trans = Transform.CreateTranslation(d1pre);
            Transform d2Trans = Transform.CreateTranslation(d2pre);

            XYZ dim1EndPt = d1Trans.OfPoint(new XYZ(intPt.X, intPt.Y, intPt.Z));
            XYZ dim2EndPt = d2Trans.OfPoint(new XYZ(intPt.X, intPt.Y, intPt.Z));

            XYZ pmid = JtUtil.Midpoint(dim1EndPt, dim2EndPt);

            Line.CreateBound(dim1EndPt, dim2EndPt);

            Line mL = Line.CreateBound(intPt, pmid);

            //creat a transform for the end of a radius to get a vector (normalized times the radius)
            Transform mTrans = Transform.CreateTranslation(new XYZ(intPt.X, intPt.Y, intPt.Z).Negate());
            Curve movedVector = mL.CreateTransformed(mTrans) as Line;
            // The midpoint direction is scaled to the radius, which puts the arc's third point on
            // the same circle, halfway between the two end points.
            XYZ ptOnCircle = (movedVector.GetEndPoint(1)).Normalize().Multiply(radius); //gets a translated identity unit vector {0,0,ZComponent} maintains direction
            XYZ finalTranslationPt = Transform.CreateTranslation(intPt).OfPoint(ptOnCircle); //moves the identity vector back into starting position deltaSpace by its intersecting point.

            //Now we have the initial dim pt, corner, and a point on the circle
            //this info is all that's required to construct an arc
            Arc posArc = Arc.Create(dim1EndPt, dim2EndPt, finalTranslationPt);

            //with the given arc and settings we can produce a revit angular dimension
            Transaction tx = new Transaction(doc);
            tx.Start("Create Angle Dimension");
            // The transaction is started unconditionally, so this throws if the caller already has
            // one open.
            var dimension = AngularDimension.Create(doc, view, posArc, lineRefs, dimType);
            tx.Commit();

            return dimension;
        }
        #endregion

        #region geometry
        /// <summary>
        /// Gets a specified endpoint of a wall (left or right of given wall family instance).
        /// </summary>
        /// <param name="wall"></param>
        /// <param name="wallEndPoint"></param>
        /// <returns></returns>
        public static XYZ getSpecifiedEndPointOfWall(Wall wall, wallEndPoint wallEndPoint)
        {
            //Note: It matters that you ALWAYS rotate a given orientation, as revit gets
            //mixed up in its internal system of how it thinks of wall orientation relative
            //to the actual top of the Wall. As long as you represent walls as a vector coming out
            //of a face while rotating 90 deg left ALWAYS, all the diff types should output properly.


            XYZ wallMidPt = getWallMidpoint(wall); //first, get mid point of wall
            XYZ wallOrientation;
            if (wall.isCurtainWall())
            {
                wallOrientation = getCurtainWallOrientation(wall);
            }
            else
            {
                wallOrientation = wall.Orientation; //get the wall's orientation
            }

            // The orientation is rotated -90 degrees to point along the wall. The endpoint nearer
            // the offset midpoint is "left", and the other is "right".
            XYZ rotatedVector = rotateUnitVector2D(wallOrientation, -(Math.PI / 2)); //generate the inverse orientation (ALWAYS USE THE INVERSE)
            XYZ wallMidPtPlusOffsetByOrientationVector = wallMidPt + rotatedVector; //Get the delta vector of direction offset

            Curve wallLine = (wall.Location as LocationCurve).Curve; //get the wall's location curve

            XYZ wallLinePoint0 = wallLine.GetEndPoint(0); //get endpoints of the wall
            XYZ wallLinePoint1 = wallLine.GetEndPoint(1);

            double distFromMidOrientationPtToNearPt = XYZMath.FindDistance(wallLinePoint0, wallMidPtPlusOffsetByOrientationVector); //get dist
            double distFromMidOrientationPtToFarPt = XYZMath.FindDistance(wallLinePoint1, wallMidPtPlusOffsetByOrientationVector); //get dist

            XYZ nearPt;
            XYZ farPt;
            if (distFromMidOrientationPtToNearPt < distFromMidOrientationPtToFarPt) //a little redundant to be sure, determine nearPt
            {
                nearPt = wallLinePoint0;
                farPt = wallLinePoint1;
            }
            else //repackage farPt
            {
                nearPt = wallLinePoint1;
                farPt = wallLinePoint0;
            }

            //return appropriate point
            if (wallEndPoint == wallEndPoint.left)
            {
                return nearPt; //aka pt 0
            }
            else
            {
                return farPt; //aka. pt1
            }
        }

        /// <summary>
        /// Just returns the mid point of a wall - curve may be offset!
        /// </summary>
        /// <param name="wall"></param>
        /// <returns></returns>
        public static XYZ getWallMidpoint(this Wall wall)
        {
            Curve wallLine = (wall.Location as LocationCurve).Curve;

            XYZ p0 = wallLine.GetEndPoint(0);
            XYZ p1 = wallLine.GetEndPoint(1);

            return XYZMath.FindMidPoint(p0, p1);
        }

        /// <summary>
        /// Determines if the given wall instance is a curtain wall.
        /// </summary>
        /// <param name="wall"></param>
        /// <returns></returns>
        public static bool isCurtainWall(this Wall wall)
        {
            if (wall.CurtainGrid != null)
            {
                return true;
            }
            return false;
        }

        ///<summary>
        /// Calcs the "correct/exceptional" curtain wall orientation.
        /// NOTE: We can just use wall.orientation for standard wall types
        /// because revit internally doesn't mix up. For curtain walls, this is
        /// not the case.
        ///</summary>
        /// <param name="wall"></param>
        public static XYZ getCurtainWallOrientation(Wall wall)
        {
            XYZ wallOrientation = wall.Orientation;

            //we must process things differently for walls that are flipped
            //aka. when you use 'align' 'flip' in revit to orient the wall direction
            if (!wall.Flipped)
            {
                wallOrientation = rotateUnitVector2D(wallOrientation, Math.PI); //rotate orientation vector 180
            }
            return wallOrientation;
        }

        /// <summary>
        /// Calculates the exact width of a mullion type - irregardless if it is or isn't custom.
        /// Gets all width params and adds them together to determin xfinal final offset calc.
        /// </summary>
        ///<param name="mullionType"></param>
        public static double calcMullionWidth(this MullionType mullionType)
        {
            ParameterSet tParamSet = mullionType.Parameters;
            double totalWidth = 0.0;
            foreach (Parameter p in tParamSet)
            {
                // The match is by parameter display name, so it depends on the UI language.
                if (p.Definition.Name.Contains("Width on side"))
                {
                    double tempVal = p.AsDouble();
                    totalWidth += tempVal;
                }
            }
            return totalWidth;
        }

        /// <summary>
        /// Attempts to get host family of a curtain wall via input inception filter.
        /// </summary>
        ///<param name="doc"></param>
        ///<param name="curtainWall"></param>
        public static Wall getHostCurtainWall(Document doc, Wall curtainWall)
        {
            Wall temp = curtainWall;
            // The loop climbs StackedWallOwnerId until there is no owner, which gives the
            // outermost stacked wall.
            while (temp.StackedWallOwnerId.IntegerValue != -1) //lets go inception and get the host wall
            {
                temp = doc.GetElement(temp.StackedWallOwnerId) as Wall;
            }
            return temp;
        }

        ///<summary>
        /// Gets all curtain wall elements given an initial curtain wall and a catgory type input.
        /// NOTE: Only returns UGridlines, VGridlines, and mullions (for fillPattern elements you should be able to trace them via these elements).
        ///</summary>
        ///<param name="doc"></param>
        ///<param name="curtainWall"></param>
        ///<param name="cwElementType"></param>
        public static List<ElementId> getNestedCurtainWallElements(Document doc, Wall curtainWall, nestedCurtainWallElementType cwElementType)
        {
            List<ElementId> nestedCurtainElementIds = new List<ElementId>();

            //add any grid lines in the initial system to the return list
            if (cwElementType == nestedCurtainWallElementType.UGridlines)
            {
                nestedCurtainElementIds.AddRange(curtainWall.CurtainGrid.GetUGridLineIds());
            }

            //add vGridlines to return list
            if (cwElementType == nestedCurtainWallElementType.VGridlines)
            {
                nestedCurtainElementIds.AddRange(curtainWall.CurtainGrid.GetVGridLineIds());
            }

            //if the interested element is a mullion, add to the return list
            if (cwElementType == nestedCurtainWallElementType.mullions)
            {
                IList<ElementId> ids = curtainWall.CurtainGrid.GetMullionIds();
                foreach (ElementId id in ids)
                {
                    Mullion mel = doc.GetElement(id) as Mullion;
                    // Invisible mullions are skipped.
                    if (mel != null && !mel.Invisible)
                    {
                        nestedCurtainElementIds.Add(mel.Id);
                    }
                }
            }

            //Check for curtain wall elements recursively (iterative) in nature
            //method will first check the original curtain wall in question,
            //then the system will move onto any panels hosted by the curtain wall in question
            ICollection<ElementId> panelIds = curtainWall.CurtainGrid.GetPanelIds();
            foreach (ElementId pId in panelIds)
            {
                Panel p = doc.GetElement(pId) as Panel;
                if (p != null)
                {
                    //because the method is iterative we can do all the checks in this scenario
                    //and only call the iterative process in one location
                    ElementId intPanelId = p.FindHostPanel(); //this method essentially returns a method if the current panel has a host
                    if (intPanelId.IntegerValue != -1)
                    {
                        Wall intPanel = doc.GetElement(intPanelId) as Wall;
                        if (intPanel != null)
                        {
                            List<ElementId> componentsOfNestedCurtainWall = getNestedCurtainWallElements(doc, intPanel, cwElementType);
                            if (componentsOfNestedCurtainWall != null && componentsOfNestedCurtainWall.Count() > 0)
                            {
                                nestedCurtainElementIds.AddRange(componentsOfNestedCurtainWall);
                            }
                        }
                    }
                }
            }

            return nestedCurtainElementIds;
        }
        #endregion

        #region views
        /// <summary>
        /// Gets the plan cut plane elevation
        /// </summary>
        ///<param name="plan"></param>
        ///<param name="doc"></param>
        public static double getPlanCutPlaneElevation(ViewPlan plan, Document doc)
        {
            PlanViewRange vRange = plan.GetViewRange();
            double levelElev = plan.GenLevel.Elevation;
            double vPlaneOffSet = vRange.GetOffset(PlanViewPlane.CutPlane);
            double ogOverallElev = levelElev + vPlaneOffSet;
            XYZ ppBase = getProjectBasePointXYZ(doc);
            // The cut plane height is level elevation plus the cut offset, measured relative to
            // the project base point's elevation.
            return ogOverallElev - ppBase.Z;
        }

        /// <summary>
        /// Gets the ElementId of the view from the passed string (i.e. the name of the view).
        /// Returns null if no such view found.
        /// </summary>
        ///<param name="doc"></param>
        ///<param name="viewName"></param>
        public static ElementId getViewByName(Document doc, string viewName)
        {
            ElementId viewNameParamId = new ElementId(BuiltInParameter.VIEW_NAME);
            ParameterValueProvider viewForProvider = new ParameterValueProvider(viewNameParamId);

            FilterStringRuleEvaluator preciseViewForEval = new FilterStringEquals();
            // The final false makes the view name comparison case-insensitive.
            ElementFilter viewForFilter = new ElementParameterFilter(new FilterStringRule(viewForProvider, preciseViewForEval, viewName, false));

            FilteredElementCollector viewFec = new FilteredElementCollector(doc);
            return viewFec.OfClass(typeof(View)).WherePasses(viewForFilter).ToElementIds().FirstOrDefault();
        }

        /// <summary>
        /// Gets the first ElementId of the view where the view name contains specific input string.
        /// Returns null if no such view found.
        /// </summary>
        ///<param name="doc"></param>
        ///<param name="stringViewNameShouldContain"></param>
        public static ElementId getFirstViewWhosNameContains(Document doc, string stringViewNameShouldContain)
        {
            ElementId viewNameParamId = new ElementId(BuiltInParameter.VIEW_NAME);
            ParameterValueProvider viewForProvider = new ParameterValueProvider(viewNameParamId);

            FilterStringRuleEvaluator preciseViewForEval = new FilterStringContains();
            ElementFilter viewForFilter = new ElementParameterFilter(new FilterStringRule(viewForProvider, preciseViewForEval, stringViewNameShouldContain, false));

            FilteredElementCollector viewFec = new FilteredElementCollector(doc);
            return viewFec.OfClass(typeof(View)).WherePasses(viewForFilter).ToElementIds().FirstOrDefault();
        }

        /// <summary>
        /// Gets a view by a given input detail number parameter. Note: Assumes the detail number is not duplicated on a given sheet!
        /// </summary>
        ///<param name="doc"></param>
        ///<param name="detailNumber"></param>
        ///<param name="sheet"></param>
        public static View getViewByDetailNumber(Document doc, string detailNumber, ViewSheet sheet)
        {
            return getAllViewsOnSheet(doc, sheet).Where(v => v.get_Parameter(BuiltInParameter.VIEWPORT_DETAIL_NUMBER).AsString() == detailNumber).FirstOrDefault();
        }

        /// <summary>
        /// Gets all views on a given sheet
        /// </summary>
        ///<param name="doc"></param>
        ///<param name="sheet"></param>
        public static List<View> getAllViewsOnSheet(Document doc, ViewSheet sheet)
        {
            return sheet.GetAllPlacedViews().ToList().Select(vid => doc.GetElement(vid) as View).Where(v => v != null).ToList();
        }

        /// <summary>
        /// Returns the sheet id number of a sheet where the view is located - does not return revision number.
        /// </summary>
        ///<param name="doc"></param>
        ///<param name="view"></param>
        public static ElementId getSheet(Document doc, View view)
        {
            //ignore legends
            if (view.ViewType == ViewType.Legend)
            {
                return null;
            }

            //get the sheet number of any given view (default param)
            Parameter sheetNameParam = view.get_Parameter(BuiltInParameter.VIEWPORT_SHEET_NUMBER);
            if (sheetNameParam == null)
            {
                return null;
            }

            string sheetOnly = sheetNameParam.AsString();
            // Views that are not placed have no sheet number and return null.
            if (sheetOnly == null || sheetOnly == "")
            {
                return null;
            }

            FilteredElementCollector col = new FilteredElementCollector(doc);
            ICollection<ElementId> sheetIds = col.OfCategory(BuiltInCategory.OST_Sheets)
                .OfClass(typeof(ViewSheet)).ToElementIds();
            foreach (ElementId sheetId in sheetIds)
            {
                ViewSheet sheet = doc.GetElement(sheetId) as ViewSheet;
                if (sheet != null && sheet.ViewType == ViewType.DrawingSheet)
                {
                    if (sheet.SheetNumber == sheetOnly)
                    {
                        return sheetId;
                    }
                }
            }
            return null;
        }

        ///<summary>
        /// Deletes views give input document, the UI document, and a collector of all viewsToDelete - handles contexts where
        /// the currently open view is in the collector viewsToDelete by first switching to another view.
        ///</summary>
        ///<param name="doc"></param>
        ///<param name="uidoc"></param>
        ///<param name="viewsToDelete"></param>
        public static void deleteViews(Document doc, UIDocument uidoc, List<ElementId> viewsToDelete)
        {
            // The active view cannot be deleted, so a 3D view or any other ordinary view that is
            // not being deleted is activated first.
            if (viewsToDelete.Contains(uidoc.ActiveView.Id))
            {
                View view3D = get3dView(doc);
                if (view3D != null && !viewsToDelete.Contains(view3D.Id))
                {
                    uidoc.ActiveView = view3D;
                }
                else
                {
                    //Move onto the next view, that is not being deleted
                    FilteredElementCollector fec2 = new FilteredElementCollector(doc);
                    foreach (ElementId intViewToDelete in fec2.OfClass(typeof(View)).ToElementIds())
                    {
                        View vtd = doc.GetElement(intViewToDelete) as View;
                        if (vtd != null && !(viewsToDelete.Contains(vtd.Id)) &&
                            !vtd.IsTemplate && !(vtd.ViewType == ViewType.ProjectBrowser || vtd.ViewType == ViewType.SystemBrowser || vtd.ViewType == ViewType.Undefined || vtd.ViewType == ViewType.Internal))
                        {
                            uidoc.ActiveView = vtd;
                            break;
                        }
                    }
                }
            }

            using (Transaction tx = new Transaction(doc))
            {
                tx.Start("Delete Views");
                doc.Delete(viewsToDelete.ToList());
                tx.Commit();
            }
        }

        /// <summary>
        /// Gets a "main" 3d Non-template view from a given document context.
        /// </summary>
        ///<param name="doc"></param>
        public static View3D get3dView(Document doc)
        {
            FilteredElementCollector fec = new FilteredElementCollector(doc);
            // The first non-template 3D view is returned in collector order, so the result is
            // whichever one comes first.
            return fec.OfClass(typeof(View3D)).Cast<View3D>().Where(x => !(x.IsTemplate)).FirstOrDefault();
        }

        ///<summary>
        /// Given a view and a curve (rectangle) loop figure 8 method of a rectanglar crop region. Returns view with crop region inputted.
        ///</summary>
        ///<param name="v"></param>
        ///<param name="curves"></param>
        public static View adjustCropRegion(View v, CurveLoop curves)
        {
            ViewCropRegionShapeManager cropMan = v.GetCropRegionShapeManager();

            try
            {
                cropMan.SetCropShape(curves);
            }
            catch (Exception e)
            {
                showMessage("Error", e.Message);
            }
            return v;
        }

        /// <summary>
        /// Gets the Active UI view (if any).
        /// </summary>
        ///<param name="uidoc"></param>
        public static UIView getActiveUiView(UIDocument uidoc)
        {
            View av = uidoc.Document.ActiveView;
            IList<UIView> uiViews = uidoc.GetOpenUIViews();

            UIView activeView = null;

            foreach (UIView uiv in uiViews)
            {
                if (uiv.ViewId.Equals(av.Id))
                {
                    activeView = uiv;
                    break;
                }
            }
            return activeView;
        }
        #endregion

        #region algorithms
        /// <summary>
        /// Checks if two Revit lines are collinear on a large and await scale.
        /// </summary>
        ///<param name="line1"></param>
        ///<param name="line2"></param>
        public static bool areLinesCollinear(Line line1, Line line2)
        {
            //0 and 1 values of two abitrary lines.
            XYZ line1_0 = line1.GetEndPoint(0);
            XYZ line1_1 = line1.GetEndPoint(1);
            XYZ line2_0 = line2.GetEndPoint(0);
            XYZ line2_1 = line2.GetEndPoint(1);

            //Calc the areas of the triangles made from the final points, which must be between a 0 or 1.
            double areaOfTriangle1 = calcAreaOfTriangleFrom3dPoints(line1_0, line1_1, line2_0);
            double areaOfTriangle2 = calcAreaOfTriangleFrom3dPoints(line1_0, line1_1, line2_1);

            //Booleans outlining all comparison results (should be within 1e-06)
            bool check1 = isAlmostEqual(areaOfTriangle1, 0, 1e-06);
            bool check2 = isAlmostEqual(areaOfTriangle2, 0, 1e-06);

            return (check1 && check2);
        }

        private static double calcAreaOfTriangleFrom3dPoints(XYZ a, XYZ b, XYZ c)
        {
            //calcArea of using Heron's formula.
            double abDist = revit.XYZMath.FindDistance(a, b);
            double bcDist = revit.XYZMath.FindDistance(b, c);
            double caDist = revit.XYZMath.FindDistance(c, a);
            double frac = (abDist + bcDist + caDist) / 2;
            // Heron's formula gives the triangle area. Near-zero values can come out slightly
            // negative from rounding, so they are taken as zero before the square root.
            return Math.Sqrt(Math.Max(0, frac * (frac - abDist) * (frac - bcDist) * (frac - caDist)));
        }

        public static bool isPointOnLine(XYZ point, Line line, bool includeEndpoints = true)
        {
            XYZ p0 = line.GetEndPoint(0);
            XYZ p1 = line.GetEndPoint(1);

            //Test if the point doesn't at least make a triangle with the points of any length,
            //then we know the point isn't on the line.
            double areaOfTriangle = calcAreaOfTriangleFrom3dPoints(p0, p1, point);
            // A near-zero area means the point is collinear with the line's endpoints.
            if (!isAlmostEqual(areaOfTriangle, 0))
            {
                return false;
            }

            //Test if an interior point (or potentially an endpoint).
            double dist1 = revit.XYZMath.FindDistance(p0, point);
            double dist2 = revit.XYZMath.FindDistance(p1, point);
            if (!(includeEndpoints))
            {
                if (isAlmostZero(dist1) || isAlmostZero(dist2))
                {
                    return false;
                }
            }

            //Test if both distances are <= to the length of the provided line.
            if (dist1 <= line.Length && dist2 <= line.Length)
            {
                return true;
            }
            return false;
        }

        public static bool isPointOnPlane(XYZ point, Plane plane, double tolerance = 1e-06)
        {
            //Must project the point onto the plane.
            XYZ projPt = plane.ProjectOnto(point);
            if (isAlmostZero(revit.XYZMath.FindDistance(point, projPt), tolerance))
            {
                return true;
            }
            return false;
        }

        public static bool doPlaneAndLineIntersect(Plane plane, Line line)
        {
            // The point where the line's direction carries its origin onto the plane is tested
            // for lying on the line; a line lying in the plane (0 / 0) meets it at its origin.
            double along = plane.Normal.DotProduct(plane.Origin - line.Origin) / plane.Normal.DotProduct(line.Direction);
            return isPointOnLine(line.Origin + (double.IsNaN(along) ? 0 : along) * line.Direction, line);
        }
        #endregion 

        #region faceMethods
        public static CurveArray profileFromPoints(List<XYZ> pts)
        {
            CurveArray ca = new CurveArray();
            int ptCnt = pts.Count;
            for (int ii = 0; ii < ptCnt; ii++)
            {
                // Each point is joined to the previous one, with index 0 wrapping to the last
                // point, so the loop always closes.
                int xx = ((ii == 0) ? ptCnt - 1 : ii - 1);
                Line ln = Line.CreateBound(pts[xx], pts[ii]);
                ca.Append(ln);
            }
            return ca;
        }

        public static Face getFaceFamilyInstance(Element e, XYZ pickedPt)
        {

            Face returnFace = null;

            GeometryElement geoElement = e.get_Geometry(opsWithRefs);
            if (geoElement == null)
            {
                return null;
            }
            foreach (GeometryObject i in geoElement)
            {
                //Try to get the face - assumes element is a family instance
                if (i.GetType() == typeof(GeometryInstance))
                {
                    returnFace = getFaceGeometryInstance((GeometryInstance)i, pickedPt);
                    if (null != returnFace)
                    {
                        return returnFace;
                    }
                }

                //Try to get the face if element is not a family instance (assumes its hosted in a family)
                if (i.GetType() == typeof(Solid))
                {
                    returnFace = getFaceFromSolid((Solid)i, pickedPt);
                }

                if (null != returnFace)
                {
                    return returnFace;

                }
            }
            return null;
        }

        public static Face getFaceGeometryInstance(GeometryInstance geoInstance, XYZ pickedPt)
        {
            IEnumerator<GeometryObject> instanceEnum = geoInstance.GetInstanceGeometry().GetEnumerator();
            Face returnFace = null;
            while (null == returnFace && instanceEnum.MoveNext())
            {
                Solid s = instanceEnum.Current as Solid;
                if (null != s)
                {
                    returnFace = getFaceFromSolid(s, pickedPt);
                    if (null != returnFace)
                    {
                        return returnFace;
                    }
                }
            }
            return null;
        }

        public static Face getFaceFromSolid(Solid s, XYZ pickedPt)
        {

            Face fReturn = null;

            foreach (Face f in s.Faces)
            {
                IntersectionResult result = null;

                try
                {
                    result = f.Project(pickedPt);
                }
                catch (NullReferenceException)
                {
                    continue;
                }

                // A face is accepted only if projecting the point lands within 1e-7 feet of it.
                if ((null != result) && (null != result.XYZPoint) && (pickedPt.DistanceTo(result.XYZPoint) < 1e-07))
                {
                    fReturn = f;
                    return fReturn;
                }
            }

            return fReturn;
        }


        public static bool isConcave(Face face)
        {
            // Get the UV of the face - bounding box to find the center of a given face
            UV uvCenterPoint = getFaceCenter(face);
            UV offset = new UV(.01, 0);

            // Get the center point of the face in XYZ
            XYZ center = face.Evaluate(uvCenterPoint);
            XYZ faceNormal = face.ComputeNormal(uvCenterPoint);

            // Offset the uvPoint then do the evaluation again
            XYZ offsetPoint = face.Evaluate(uvCenterPoint + offset);
            XYZ offsetNormal = face.ComputeNormal(uvCenterPoint + offset);

            // Make two lines, one from the center point and one from the offset point
            Line line1 = Line.CreateUnbound(center, faceNormal);
            Line line2 = Line.CreateUnbound(offsetPoint, offsetNormal);

            // Look for the intersection of the two lines
            IntersectionResultArray iResults;
            line1.Intersect(line2, out iResults);

            // Get the first result; parallel normals, as on a planar face, give none
            IntersectionResult iResult = iResults?[0];
            if (iResult != null)
            {
                // Get the XYZ Point
                XYZ intersects = iResult.XYZPoint;
                // Get the direction from the center to the intersection point (the projected normal)
                XYZ projectedNormalDirection = revit.XYZMath.FindDirection(center, intersects);

                if (projectedNormalDirection.IsAlmostEqualTo(faceNormal))
                {
                    // If they're the same, then the face is concave because the normal and the projected normal are the same so the intersection point is inside the object
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a UV of the center of any given face.
        /// </summary>
        ///<param name="f"></param>
        public static UV getFaceCenter(Face f)
        {
            UV maxUV = f.GetBoundingBox().Max;
            UV minUV = f.GetBoundingBox().Min;

            UV heightWidth = (maxUV - minUV) / 2; //find half UV
            // The centre is the middle of the face's UV bounding box, not of its area.
            UV center = maxUV - heightWidth;

            return center;
        }

        public static Face getFaceGeomFromLink(Document doc, Element e, Reference eleRef)
        {
            IEnumerable<Document> linkedDocuments = getLinkedDocuments(doc);
            UV uvPt = eleRef.UVPoint;
            Face returnFace = null;
            foreach (Document linkedDoc in linkedDocuments)
            {
                if (e.Name.Contains(linkedDoc.Title))
                {
                    var ele = getElementFromLinkElement(doc, eleRef);

                    //get geometry
                    Reference newEleReference = new Reference(ele);
                    IEnumerator<GeometryObject> currEnum = ((GeometryElement)ele.GetGeometryObjectFromReference(newEleReference)).GetEnumerator();

                    currEnum.MoveNext();
                    Solid s = null;
                    if (currEnum.Current.GetType() == typeof(GeometryInstance))
                    {
                        currEnum = ((GeometryInstance)currEnum.Current).GetInstanceGeometry().GetEnumerator();
                        currEnum.MoveNext();
                    }

                    s = (Solid)currEnum.Current;
                    while (s.Faces.Size == 0)
                    {
                        currEnum.MoveNext();
                        s = (Solid)currEnum.Current;
                    }

                    foreach (Face fa in s.Faces)
                    {
                        if (fa.IsInside(uvPt))
                        {
                            returnFace = fa;
                            break;
                        }
                    }
                }
            }
            return returnFace;
        }
        #endregion

        #region painting
        /// <summary>
        /// Method that paints a given geometry object that accepts input geometry argument as either a 
        /// solid or a face (handles both cases).
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="geometry"></param>
        public static void paintGeometryAVF(Document doc, object geometry, double value)
        {
            Application app = doc.Application;
            View view = doc.ActiveView;

            //if the view doesnt have a display style applied, apply one
            if (view.AnalysisDisplayStyleId == ElementId.InvalidElementId)
            {
                createAVFDisplayStyle(doc, view);
            }

            SpatialFieldManager sfm = SpatialFieldManager.GetSpatialFieldManager(view); //returns null if no sfm exist currently
            if (sfm == null)
            {
                // The second argument is the number of values stored at each measurement point.
                sfm = SpatialFieldManager.CreateSpatialFieldManager(view, 1); //the 1 indicates to just clear results as SPFM grows larger in size
            }

            // The cached schema index is valid only for the field manager it was registered with,
            // so it is re-registered when missing.
            if (schemaId != -1 && !(sfm.GetRegisteredResults().Contains(schemaId)))
            {
                schemaId = -1;
            }

            if (schemaId == -1)
            {
                AnalysisResultSchema asr = new AnalysisResultSchema("obvoDex Analysis Surface: " + DateTime.Now.ToString(), "obvoDex Analysis Surface");
                schemaId = sfm.RegisterResult(asr);
            }
            Transform trf = Transform.Identity;

            //check to see if the argument is a solid
            Solid solidGeometryElement = geometry as Solid;
            if (solidGeometryElement != null) //loop through all faces on the 3d solid, applying schema for given element ref
            {
                foreach (Face f in solidGeometryElement.Faces)
                {
                    addSpatialPrimitives(sfm, f, trf, value); //use helper to shorten code at the higher level 
                }
            }
            else
            {
                //check to see if the argument is a face only
                Face faceGeometry = geometry as Face;
                if (faceGeometry != null)
                {
                    addSpatialPrimitives(sfm, faceGeometry, trf, value);
                }
            }
        }

        ///<summary>
        /// A method which creates a face on the surface of an argument given face, applying a result schema and
        /// a simple single value schema.
        /// </summary>
        /// <param name="sfm"></param>
        /// <param name="face"></param>
        /// <param name="trf"></param>
        /// <param name="value"></param>
        public static void addSpatialPrimitives(SpatialFieldManager sfm, Face face, Transform trf, double value)
        {
            int idx = sfm.AddSpatialFieldPrimitive(face, trf); //primitive of surface of face brep object, 

            IList<UV> uvPts = new List<UV>();
            List<double> pressureVals = new List<double>();

            IList<ValueAtPoint> valList = new List<ValueAtPoint>();

            var boundingBox = face.GetBoundingBox();
            // A single value is placed at the minimum UV corner, so the whole face takes that one
            // colour.
            UV uv = boundingBox.Min;

            uvPts.Add(uv);
            pressureVals.Add(value);

            valList.Add(new ValueAtPoint(pressureVals)); //hack to allow for adding a single value to the system

            FieldDomainPointsByUV pts = new FieldDomainPointsByUV(uvPts);
            FieldValues vals = new FieldValues(valList);
            sfm.UpdateSpatialFieldPrimitive(idx, pts, vals, schemaId);
        }

        ///<summary>
        /// Create an analysis display style in a given document and view (for AVF), you can implement other AVF methods
        /// yourself but I have implemented the essentials.
        ///</summary>
        /// <param name="doc"></param>
        /// <param name="view"></param>
        public static void createAVFDisplayStyle(Document doc, View view)
        {
            //create the display style for results
            AnalysisDisplayColoredSurfaceSettings ccsSettings = new AnalysisDisplayColoredSurfaceSettings();
            ccsSettings.ShowGridLines = false;
            ccsSettings.ShowContourLines = true;

            AnalysisDisplayColorSettings adcs = new AnalysisDisplayColorSettings(); //accepts default settings, you can write this attribute
            AnalysisDisplayLegendSettings adls = new AnalysisDisplayLegendSettings(); //will accept default min max color and min max for the analysis display
            // Hiding the legend is needed for the gradient to display.
            adls.ShowLegend = false; //issue with the system - it doesnt display as a gradient until you apply this feature to hide the legend!

            AnalysisDisplayStyle ads = AnalysisDisplayStyle.CreateAnalysisDisplayStyle(doc, "Collisions: " + DateTime.Now.ToString(), ccsSettings, adcs, adls);
            view.AnalysisDisplayStyleId = ads.Id;
        }
        ///
        ///<summary>
        ///Creates a sphere at a x0,y0,z0 location with a given radius
        /// </summary>
        /// <param name="centre"></param>
        /// <param name="radius"></param>
        public static Solid createSphereAt(XYZ centre, double radius)
        {
            Frame f = new Frame(centre, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

            // A half circle from bottom to top through +X, closed by the vertical diameter, is
            // revolved one full turn to form the sphere.
            Arc arc1 = Arc.Create(centre - radius * XYZ.BasisZ, centre + radius * XYZ.BasisZ, centre + radius * XYZ.BasisX);
            Line line1 = Line.CreateBound(arc1.GetEndPoint(1), arc1.GetEndPoint(0));
            CurveLoop curveLoop = new CurveLoop();

            // CreateBound loop and sphere
            curveLoop.Append(arc1);
            curveLoop.Append(line1);
            List<CurveLoop> loopList = new List<CurveLoop>(1);
            loopList.Add(curveLoop);
            Solid sphere = GeometryCreationUtilities.CreateRevolvedGeometry(f, loopList, 0, 2 * Math.PI);

            return sphere;
        }
        #endregion

        #region misc
        public static double getWallMidOffsetFromLocation(Wall wall)
        {
            // Half the key reference parameter value is returned.
            return wall.get_Parameter(BuiltInParameter.WALL_KEY_REF_PARAM).AsDouble() / 2.0;
        }

        ///<summary>
        /// Converts a two dimensional local vector coordinate to a three dimensional position
        /// as a reference.
        ///</summary>
        /// <param name="plane"></param>
        /// <param name="u"></param>
        /// <param name="v"></param>
        public static XYZ point2Plane(Plane plane, double u, double v)
        {
            return plane.Origin + plane.XVec.Multiply(u) + plane.YVec.Multiply(v);
        }

        public static XYZ rotateUnitVector2D(XYZ unitVector, double angle)
        {
            double newX = Math.Cos(angle) * unitVector.X - Math.Sin(angle) * unitVector.Y;
            double newY = Math.Sin(angle) * unitVector.X + Math.Cos(angle) * unitVector.Y;
            return new XYZ(newX, newY, unitVector.Z);
        }

        public static double calcXYDist(XYZ point1, XYZ point2)
        {
            // Giving point1 point2's Z removes the vertical component, so only the XY distance is
            // measured.
            return revit.XYZMath.FindDistance(new XYZ(point1.X, point1.Y, point2.Z), point2);
        }
        #endregion

        #region collectors
        public static IList<WallType> getCurtainWallTypes(Document doc)
        {
            FilteredElementCollector col = new FilteredElementCollector(doc);
            return col.OfClass(typeof(WallType)).Cast<WallType>().Where(w => w.Kind == WallKind.Curtain).ToList();
        }

        /// <summary>
        /// Gets all floor plan view templates in a document
        /// </summary>
        ///<param name="doc"></param>
        public static IList<View> getPlanTemplates(Document doc)
        {
            FilteredElementCollector col = new FilteredElementCollector(doc);
            return col.OfClass(typeof(View)).Cast<View>().Where(v => v.IsTemplate && v.ViewType == ViewType.FloorPlan).ToList();
        }

        ///<summary>
        /// Gets the coordinates of the project base point relative to project coordinate system - reuse concept in other toosl
        /// for translation purposes
        ///</summary>
        ///<param name="doc"></param>
        public static XYZ getProjectBasePointXYZ(Document doc)
        {
            ElementCategoryFilter filter = new ElementCategoryFilter(BuiltInCategory.OST_ProjectBasePoint);
            IList<Element> projBasePts = new FilteredElementCollector(doc).WherePasses(filter).ToElements();

            XYZ returnPt = null;
            foreach (Element pt in projBasePts)
            {
                // Parameters are looked up by display name, so this depends on the UI language.
                // The last base point found is used.
                double xCoord = pt.ParametersMap["E/W"].AsDouble();
                double yCoord = pt.ParametersMap["N/S"].AsDouble();
                double zCoord = pt.ParametersMap["Elev"].AsDouble();

                returnPt = new XYZ(xCoord, yCoord, zCoord);
            }

            return returnPt;
        }

        ///<summary>
        /// Returns the element id of a text note type sharing the same string of input name.
        ///</summary>
        ///<param name="doc"></param>
        ///<param name="name"></param>
        public static ElementId getTextNoteTypeByName(Document doc, string name)
        {
            FilteredElementCollector fec = new FilteredElementCollector(doc);
            foreach (ElementId id in fec.OfClass(typeof(TextNoteType)).ToElementIds())
            {
                TextNoteType tnt = doc.GetElement(id) as TextNoteType;
                if (tnt != null && tnt.Name == name)
                {
                    return id;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the element id of a default textnote type.
        /// </summary>
        ///<param name="doc"></param>
        public static ElementId getDefaultTextNoteType(Document doc)
        {
            FilteredElementCollector fec = new FilteredElementCollector(doc);
            return fec.OfClass(typeof(TextNoteType)).ToElementIds().First();
        }

        /// <summary>
        /// Returns the element id of a default angular dimension
        /// </summary>
        ///<param name="doc"></param>
        public static ElementId getDefaultAngularDimensionType(Document doc)
        {
            FilteredElementCollector fec = new FilteredElementCollector(doc);
            foreach (ElementId id in fec.OfClass(typeof(DimensionType)).ToElementIds())
            {
                DimensionType dt = doc.GetElement(id) as DimensionType;
                // If an element is not a DimensionType, the as-cast gives null and this throws.
                // The first angular type in collector order is returned.
                if (dt.StyleType == DimensionStyleType.Angular)
                {
                    return id;
                }
            }
            throw new Exception("No Angular Dimension Types found in model");
        }
        #endregion

        #endregion
    }
}
