/*
 * Wraps one enum member as its type name, member name and an integer value, so panels and features
 * can be identified and listed through a single class. Every constructor first stores those three
 * values, then uses reflection on the member's field to read its instance-data type, display label
 * and default-on flag. The label comes from a LocalisedStringRefAttribute resolved through
 * Utilities and falls back to the member name. Equality and hashing use only the member name,
 * ToString returns the label, and an implicit conversion yields the integer value.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace ReaderExpoCore.Source.Utils
{
    /// <summary>
    /// Container class used to capture C# enum information
    /// This can be retrieved using generic code
    /// It's used mainly to hold Floating Panel Type ID so 
    /// EP didn't have to manage FPs
    /// </summary>
    public class EnumContainer
    {
        #region Members
        /// <summary>
        /// String corresponding to the type of the enum being captured
        /// </summary>
        private string prEnumTypeString = "";

        /// <summary>
        /// String corresponding to the specific enum value being captured
        /// </summary>
        private string prEnumValue = "";

        /// <summary>
        /// Integer value of the specific enum value being captured
        /// </summary>
        private int prIntValue = -1;

        /// <summary>
        /// Instance date attached as an attibute to Enum types
        /// </summary>
        private Type prInstanceData;

        /// <summary>
        /// Corresponding localised string value to be displayed
        /// for the captured enum value
        /// </summary>
        private string prLocalisedString = "";

        /// <summary>
        /// True only when the member carries an OnByDefaultAttribute whose OnByDefault is true; it
        /// is set once, during construction.
        /// </summary>
        private bool prOnByDefault;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="aEnumType">Type of the enum being captured</param>
        /// <param name="aEnumValue">Enum vale being captured</param>
        public EnumContainer(Type aEnumType, Enum aEnumValue)
            : this(aEnumType.AssemblyQualifiedName, aEnumValue)
        {
        }

        /// <summary>
        /// Constructor. Sets the type and value of enum being captured
        /// </summary>
        /// <param name="aEnumOffset">An offset to be added to the integer value of the 
        /// enum member being captured</param>
        /// <param name="aEnumType">Type of the enum being captured</param>
        /// <param name="aEnumValue">Enum vale being captured</param>
        public EnumContainer(int aEnumOffset, Type aEnumType, Enum aEnumValue)
            : this(aEnumOffset, aEnumType.AssemblyQualifiedName, aEnumValue)
        {
        }

        /// <summary>
        /// Constructor. Sets the type and value of enum being captured
        ///     Caveat - If the captured enum value is not valid for the specified enum type
        ///     then the value will be discarded
        /// </summary>
        /// <param name="aEnumType">Assembly value of the enum type</param>
        /// <param name="aEnumValue">Enum vale being captured</param>
        public EnumContainer(string aEnumType, Enum aEnumValue) : this(0, aEnumType, aEnumValue)
        {
        }

        /// <summary>
        /// Constructor. Sets the type and value of enum being captured
        ///     Caveat - If the captured enum value is not valid for the specified enum type
        ///     then the value will be discarded
        /// </summary>
        /// <param name="aEnumOffset">An offset to be added to the integer value of the 
        /// enum member being captured</param>
        /// <param name="aEnumType">Assembly value of the enum type</param>
        /// <param name="aEnumValue">Enum vale being captured</param>
        public EnumContainer(int aEnumOffset, string aEnumType, Enum aEnumValue)
        {
            // The type string is stored first because GetEnumType and all three Store methods read
            // it.
            prEnumTypeString = aEnumType;
            // Null when the type name cannot be resolved, and in that case nothing is captured.
            Type enumType = GetEnumType();
           
            //If the enumType is valid and the enumValue is valid for the enum type
            if (aEnumValue != null && 
                enumType != null && 
                Enum.IsDefined(enumType, aEnumValue))
            {
                // A member is captured only when it is defined in the type. Enum.IsDefined throws
                // ArgumentException if aEnumValue belongs to a different enum type, so it must be
                // a member of aEnumType. Otherwise EnumValue keeps its initial default and
                // IntegerValue stays -1, with no offset added.
                prEnumValue = aEnumValue.ToString();
                // The offset is added to the member's underlying value: offset 100 and a member
                // whose value is 3 give IntegerValue 103. Convert.ToInt32 throws OverflowException
                // for underlying values outside the int range.
                prIntValue = aEnumOffset + Convert.ToInt32(aEnumValue);
            }
            
            // These calls come after the name and value are set because each one looks up the
            // member's field by EnumValue.
            StoreInstanceData();
            StoreLocalisedString();
            StoreOnByDefault();
 
        }
      
        /// <summary>
        /// Constructor. Specify enum type, enum value in string form, and corresponding integer value
        /// </summary>
        /// <param name="aEnumType">Assembly value of the enum type</param>
        /// <param name="aEnumValue">String value that corresponds to the enum value. This is what
        /// will show up as the text displayed for this value by default.</param>
        /// <param name="aIntegerValue">Integer value of the enum value</param>
        public EnumContainer(string aEnumType, string aEnumValue, int aIntegerValue)
        {
            // Nothing is validated here: the name and integer are stored as given, so IntegerValue
            // need not match the member's real value. A name that is not a field of the type just
            // gets the fallbacks in the Store methods.
            prEnumTypeString = aEnumType;
            prEnumValue = aEnumValue;
            prIntValue = aIntegerValue;

            StoreInstanceData();
            StoreLocalisedString();
            StoreOnByDefault();
        }
               
        #endregion
        #region Properties

        /// <summary>
        /// Get the equivalent of the value as a string
        /// </summary>
        public string EnumValue
        {
            // Setting this or EnumTypeString does not refresh the label, the instance data or the
            // default flag; only StoreLocalisedString can be re-run from outside.
            get { return prEnumValue; }
            set { prEnumValue = value; }
        }

        /// <summary>
        /// Get the value as an integer
        /// </summary>
        public int IntegerValue
        {
            get { return prIntValue; }
            set { prIntValue = value; }
        }

        /// <summary>
        /// Get the enum type as a string
        /// </summary>
        public string EnumTypeString
        {
            get { return prEnumTypeString; }
            set { prEnumTypeString = value; }
        }

        /// <summary>
        /// Get the localised string corresponding to the captured enum value 
        /// </summary>
        public string LocalisedString
        {
            // Read-only; only StoreLocalisedString assigns it.
            get { return prLocalisedString; }
        }

        /// <summary>
        /// Get the default on status
        /// </summary>
        public bool OnByDefault
        {
            get { return prOnByDefault; }
        }        
        #endregion
        #region Methods

        /// <summary>
        /// Retrieve the localised string corresponding to the captured enum value
        /// </summary>
        public void StoreLocalisedString()
        {
            bool opSuccess = true;
            string retString = "";

            // Each stage runs only if the previous one succeeded, and any failure leads to the
            // EnumValue fallback at the end.
            LocalisedStringRefAttribute[] localisedAttribs = new LocalisedStringRefAttribute[0];
            FieldInfo enumValueFieldInfo = null;
            Type enumType = GetEnumType();

            // If there is no enum value or enum type, fail
            if (prEnumValue == "" || enumType == null)
            {
                opSuccess = false;
            }

            // Try to get the reference to the corresponding field info
            if (opSuccess)
            {
                // Enum members appear to reflection as public static fields, so a name that is not
                // a member of the type returns null here.
                enumValueFieldInfo = enumType.GetField(prEnumValue.ToString());
                if (enumValueFieldInfo == null)
                {
                    opSuccess = false;
                }
            }

             // Now get the corresponding localised string
            if (opSuccess)
            {
                // Get the array of attributes
                localisedAttribs = enumValueFieldInfo.GetCustomAttributes(typeof(LocalisedStringRefAttribute), false) as LocalisedStringRefAttribute[];
                
                // If no attributes, or the resource manager cannot be found, fail
                if (localisedAttribs.Length <= 0 || !Utilities.HasResourceManager())
                {
                    // Only the first attribute is used, and a missing resource manager fails
                    // quietly, without the warning below.
                    opSuccess = false;
                }
            }

            if (opSuccess)
            {
                // A null or empty result from the resource lookup counts as not found.
                retString = Utilities.GetLocalisedString(localisedAttribs[0].LocalisedStringRef);

                // The value could not be found in the resource file
                if (retString == null || retString == "")
                {
                    // The warning is raised only when the attribute exists and resources are
                    // loaded but the reference resolves to nothing; the label still falls back
                    // below.
                    ErrorManager.Instance.FireError(MessageLevel.Warning,
                        string.Format("No localised string could be found for reference {0}", localisedAttribs[0].LocalisedStringRef), null);
                    
                    opSuccess = false;
                }

            }

            // Something went wrong when finding the localised string
            // Just assign the value of EnumValue
            if (!opSuccess)
            {
                // As an example, a member named DocumentPanel with no attribute gets the label
                // "DocumentPanel".
                retString = EnumValue;
            }

            prLocalisedString = retString;
        }

        /// <summary>
        /// Retrieve the corresponding type from the type string
        /// </summary>
        /// <returns>Type - value retrieved from assembly attribute of type string, null on error or enum type not found</returns>
        public Type GetEnumType()
        {
            // Returns null instead of throwing when the name cannot be resolved. Types outside the
            // executing assembly and mscorlib need an assembly-qualified name, which the
            // Type-based constructors always supply.
            return Type.GetType(prEnumTypeString, false);
        }

        /// <summary>
        /// Get an enum value from the corresponding string and store back to the EnumValue field.
        /// </summary>
        public void GetEnumValue()
        {
            bool opSuccess = true;
            Enum retEnum = null;
            Type enumType = GetEnumType();

            // Make sure the corresponding enum type can be found
            if (enumType == null)
            {
                opSuccess = false;
            }

            // Try to parse the value into an enum type
            if (opSuccess)
            {
                object val = Enum.Parse(enumType, EnumValue);

                if (val == null ||  !(val is Enum))
                {
                    opSuccess = false;
                }
                else
                {
                    retEnum = val as Enum;
                }
            }

            // Don't return it if the parse/find type operation fails
            if (!opSuccess)
            {
                retEnum = null;
            }

            if (retEnum != null)
            {
                prEnumValue = retEnum.ToString();
            }
        }

        /// <summary>
        /// ToString() for this calss
        /// </summary>
        /// <returns>Localised String corresponding to the captured Enum Value</returns>
        public override string ToString()
        {
            // Controls that call ToString to show items, such as list and combo boxes, display the
            // localised label rather than the member name.
            return LocalisedString;
        }

        /// <summary>
        /// GetHashCode() 
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Hashes the same field that Equals compares, so the two stay consistent in
            // dictionaries and hash sets.
            return prEnumValue.GetHashCode();
        }

        /// <summary>
        /// Lets a container be used wherever an int is expected, as FloatingPanel does when passing
        /// its ID to the base class; null converts to 0.
        /// </summary>
        public static implicit operator int(EnumContainer aRHS)
        {
            if (aRHS != null)
            {
                return aRHS.IntegerValue;
            }
            else
            {
                return 0;
            }
        }

        public override bool Equals(object aObject)
        {
            if (aObject is EnumContainer)
            {
                // Only member names are compared, so type and integer value are ignored.
                // Same-named members of two enums, or one member captured with different offsets,
                // count as equal.
                return (aObject as EnumContainer).EnumValue == this.EnumValue;
            }
            else if (aObject == null)
            {
                // Null and objects that are not containers are never equal.
                return false;
            }
            else
            {
                return false;
            }
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Retrieve/Store the instance data attribute value for this feature
        /// </summary>
        private void StoreInstanceData()
        {
            bool opSuccess = true;
            Type retType;
            FieldInfo featureIDInfo = null;

            // Try to get type of the enum being captured
            // Store the type, will be used later when
            // getting the localised value
            retType = GetEnumType();

            // An unresolved type or missing name skips the lookups and leads to the typeof(Object)
            // fallback.
            if (retType == null || prEnumValue == null)
            {
                opSuccess = false;
            }

            // Try to get the field info corresponding to the enum value
            if (opSuccess)
            {
                featureIDInfo = retType.GetField(prEnumValue);
                if (featureIDInfo == null)
                {
                    opSuccess = false;
                }
            }

            // Now try to retreive the instance data
            if (opSuccess)
            {
                // With inherit set to false, only attributes placed directly on this member are
                // read, and the first InstanceDataAttribute wins.
                InstanceDataAttribute[] instanceDataAttribs = (InstanceDataAttribute[])featureIDInfo.GetCustomAttributes(typeof(InstanceDataAttribute), false);

                if (instanceDataAttribs.Length > 0)
                {
                    retType = instanceDataAttribs[0].InstanceData;
                }
                else
                {
                    // Populate the instance data value anyway with a ref to an empty object
                    retType = typeof(Object);                    
                }
            }

            // Use generic container
            if (!opSuccess)
            {
                // Every failure still stores typeof(Object), so prInstanceData is never null after
                // construction.
                retType = typeof(Object);
            }

            prInstanceData = retType;
        }

        private void StoreOnByDefault()
        {
            FieldInfo fieldInfo = null;
            bool opSuccess = true;
            bool OnByDefault = false;

            // Uses the same lookup path as StoreInstanceData; an unresolved type or unknown member
            // leaves the flag false.
            if (GetEnumType() == null || prEnumValue == null)
            {
                opSuccess = false;
            }

            // Try to get the field info corresponding to the enum value
            if (opSuccess)
            {
                fieldInfo = GetEnumType().GetField(prEnumValue);
                opSuccess = fieldInfo != null;
            }

            // Now try to retreive the instance data
            if (opSuccess)
            {
                OnByDefaultAttribute[] instanceDataAttribs = (OnByDefaultAttribute[])fieldInfo.GetCustomAttributes(typeof(OnByDefaultAttribute), false);

                if (instanceDataAttribs.Length > 0)
                {
                    // The first OnByDefaultAttribute on the member decides the flag.
                    OnByDefault = instanceDataAttribs[0].OnByDefault;
                }
                else
                {
                    // Populate the instance data value anyway with a ref to an empty object
                    OnByDefault = false;
                }
            }

            if (!opSuccess)
            {
                prOnByDefault = false;
            }

            prOnByDefault = OnByDefault;
        }
        #endregion
    }
}
