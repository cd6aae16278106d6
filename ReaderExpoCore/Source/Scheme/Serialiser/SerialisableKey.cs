/*
 * Splits a Windows Forms Keys value into a bare key code and three modifier flags for XML storage,
 * and rebuilds the combined value from them.
 */
using System.Xml.Serialization;

using System.Windows.Forms;

namespace ReaderExpoCore.Source.Scheme.Serialiser
{
	public struct SerialisableKey
	{
		public SerialisableKey(Keys aKeyValue, bool lShift, bool lAlt, bool lCtrl)
		{
			puKeyValue = aKeyValue;

			puShift = lShift;
			puAlt = lAlt;
			puCtrl = lCtrl;
		}

		public Keys puKeyValue;

		public bool puShift;
		public bool puAlt;
		public bool puCtrl;


		public static Keys BuildKey(SerialisableKey aSerialisableKey)
		{
			// The flags are ORed back in, so S with puShift and puCtrl set returns S | Shift |
			// Control; any modifier bits already in puKeyValue are kept too.
			Keys lKey = aSerialisableKey.puKeyValue;

			if (aSerialisableKey.puShift)
			{
				lKey = (lKey | Keys.Shift);
			}
			if (aSerialisableKey.puAlt)
			{
				lKey = (lKey | Keys.Alt);
			}
			if (aSerialisableKey.puCtrl)
			{
				lKey = (lKey | Keys.Control);
			}

			return lKey;
		}


		public static SerialisableKey BuildSerialisableKey(Keys aKey)
		{
			// Masking with Keys.KeyCode strips the modifier bits, which survive only in the flags:
			// Ctrl+Shift+S gives puKeyValue S, puShift and puCtrl true, puAlt false.
			Keys lKeyValue = (aKey & Keys.KeyCode);

			bool lIsControl = false;
			bool lIsShift = false;
			bool lIsAlt = false;

			if ((aKey & Keys.Control) != 0)
			{
				lIsControl = true;
			}
			if ((aKey & Keys.Alt) != 0)
			{
				lIsAlt = true;
			}
			if ((aKey & Keys.Shift) != 0)
			{
				lIsShift = true;
			}

			return new SerialisableKey(lKeyValue, lIsShift, lIsAlt, lIsControl);
		}
	}
}
