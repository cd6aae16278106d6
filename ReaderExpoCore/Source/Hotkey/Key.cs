/*
 * Holds a character plus its modifier flags and defines equality over both, so two keys with the
 * same character but different modifiers are different keys.
 */
using System;

namespace ReaderExpoCore.Source.Hotkey
{
	//	Stores a key and the modifiers applied to it, such as control or shift
	public class Key : IComparable<Key>
	{
		private char prKeyValue;
		private KeyModifier prModifiers;


		public Key(char aKey, KeyModifier aModifiers)
		{
			prKeyValue = aKey;
			prModifiers = aModifiers;
		}
		
		public char KeyValue
		{
			get { return prKeyValue; }
		}

		public KeyModifier KeyModifiers
		{
			get { return prModifiers; }
		}

		public override string ToString()
		{
			return base.ToString();
		}

		#region IComparable<Key> Members
		/// <summary>
		/// Returns 0 only when both character and modifiers match; otherwise -1 if the characters
		/// differ, else 1.
		/// </summary>
		int IComparable<Key>.CompareTo(Key aRHS)
		{
			if (this.KeyValue != aRHS.KeyValue)
			{
				return -1;
			}

			if (this.KeyModifiers != aRHS.KeyModifiers)
			{
				return 1;
			}

			return 0;
		}
		#endregion

		public override bool Equals(object aRHS)
		{
			Key lKeyRHS = aRHS as Key;
			if (lKeyRHS != null)
			{
				if ((lKeyRHS.KeyModifiers == this.KeyModifiers) &&
					(lKeyRHS.KeyValue == this.KeyValue))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				// For a non-Key argument the object base comparison is reference equality, so this
				// yields false for null or any other type.
				return base.Equals(aRHS);
			}
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
