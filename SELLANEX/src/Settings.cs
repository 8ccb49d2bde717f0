using System;
using System.Xml;
using System.IO;
using System.Configuration;
using System.Collections;

namespace SELLANEX
{
	/// <summary>
	/// Class to hold a name and value pair.
	/// </summary>
	public class Setting
	{
		/// <summary>
		/// Null for settings made by the public constructors or by Settings.Item. Setters then
		/// change only this object.
		/// </summary>
		private Settings mParent;
		private string mstrKey;
		private string mstrValue;

		/// <summary>
		/// Get or sets the key for a given setting.
		/// </summary>
		public string Key
		{
			get
			{
				return mstrKey;
			}
			// UpdateParent runs before the key is replaced, so the store finds the node under the
			// old key and writes the current value there; the key in the XML is then renamed.
			set
			{
				UpdateParent();
				if (mParent != null)
				{
					mParent.RenameKey(mstrKey, value);
				}
				mstrKey = value;
			}
		}

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		public string Value
		{
			get
			{
				return mstrValue;
			}
			set
			{
				mstrValue = value;
				UpdateParent();
			}
		}

		/// <summary>
		/// Returns the value as an integer.
		/// </summary>
		public int iValue
		{
			get
			{
				// Throws FormatException when the stored text is not an integer.
				return int.Parse(mstrValue);
			}
			set
			{
				mstrValue = value.ToString();
				UpdateParent();
			}
		}

		/// <summary>
		/// Returns the value as a boolean.
		/// </summary>
		public bool bValue
		{
			get
			{
				return bool.Parse(mstrValue);
			}
			set
			{
				mstrValue = value.ToString();
				UpdateParent();
			}
		}

		/// <summary>
		/// Saves the key and values.
		/// </summary>
		private void UpdateParent()
		{
			if (mParent != null)
			{
				mParent.Update(this);
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public Setting() : this(string.Empty, string.Empty){}
		
		/// <summary>
		/// Constructor to create only a key and a string value.
		/// </summary>
		/// <param name="Key">Key name.</param>
		/// <param name="Value">Value.</param>
		public Setting(string Key, string Value) : this(Key, Value, null){}

		/// <summary>
		/// Constructor to create only a key and an integer value.
		/// </summary>
		/// <param name="Key">Key name.</param>
		/// <param name="iValue">Value.</param>
		public Setting(string Key, int iValue) : this(Key, iValue.ToString(), null){}

		/// <summary>
		/// Constructor to create only a key and a boolean value.
		/// </summary>
		/// <param name="Key">Key name.</param>
		/// <param name="bValue">Value.</param>
		public Setting(string Key, bool bValue) : this(Key, bValue.ToString(), null){}

		/// <summary>
		/// With a parent, every later change through Key, Value, iValue or bValue is passed to
		/// Parent.Update.
		/// </summary>
		internal Setting(string Key, string Value, Settings Parent)
		{
			mstrKey = Key;
			mstrValue = Value;
			mParent = Parent;
		}
	}

	/// <summary>
	/// Class to support the settings.
	/// </summary>
	public class Settings : IEnumerable, IDisposable
	{
		/// <summary>
		/// Constant that points to the configuration element that has the application settings.
		/// </summary>
		private const string APPSETTINGS_ELEMENT = "configuration//sellanex";
		/// <summary>
		/// Constant used to create a new element.
		/// </summary>
		private const string NEWELEMENT = "param";
		/// <summary>
		/// Constant to find the location where we are modifying data.
		/// </summary>
		private const string XPATH_KEY_ADD = "param";
		/// <summary>
		/// Constant to find the location where we are modifying data.
		/// </summary>
		private const string XPATH_KEY_ADD_KEY = "param[@key='{0}']";

		/// <summary>
		/// Variable for the elemnt we are going to work with.
		/// </summary>
		private XmlNode xAS;

		/// <summary>
		/// Variables for the state of the object.
		/// </summary>
		private string mstrFileName;
		private bool mblnAutoSave;
		private bool mblnDirty;
		private Setting[] maItems;
		private bool mblnDisposing;
		private bool mblnDisposed;

		/// <summary>
		/// Variable for the singleton.
		/// </summary>
		private static Settings instance;
		/// <summary>
		/// Counts GetInstance calls. The constructor resets it to 0 before the first increment.
		/// </summary>
		private static int iActiveReferences;

		/// <summary>
		/// Only the first call's ConfigFile is used. Later calls return the same instance whatever
		/// file they name.
		/// </summary>
		public static Settings GetInstance(string ConfigFile)
		{
			if (instance == null)
			{
				instance = new Settings(ConfigFile, true);
			}
			iActiveReferences++;

			return instance;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="ConfigFile">Configuration file to work with.</param>
		/// <param name="AutoSave">Write to file automatically on changes to the Settings. Basically true if this is a singleton</param>
		private Settings(string ConfigFile, bool AutoSave)
		{
			iActiveReferences = 0;
			if (ConfigFile.Length == 0)
			{
				throw new ArgumentNullException("You must pass in a valid file name.");
			}

			if (File.Exists(ConfigFile))
			{
				// cfg has a field initializer, so it exists before this constructor body runs even
				// though it is declared last.
				cfg.Load(ConfigFile);
				// Matches a sellanex element at any depth below the root configuration element. The
				// file must already contain one.
				xAS = cfg.SelectSingleNode(APPSETTINGS_ELEMENT);
				if (xAS == null)
				{
					throw new ConfigurationErrorsException("The file specified, while a valid XML document, is not a valid configuration file.");
				}

				mstrFileName = ConfigFile;
				this.AutoSave = AutoSave;
			}
			else
			{
				throw new FileNotFoundException(string.Format("The file name specified {0} does not exist.", ConfigFile));
			}
		}

		/// <summary>
		/// Saves only when changes are pending and Dispose has neither run nor is in progress.
		/// </summary>
		~Settings()
		{
			if (Dirty && !mblnDisposed && !mblnDisposing)
			{
				Dispose();
			}
		}

		public void Dispose()
		{
			mblnDisposing = true;
			if (Dirty)
			{
				Save();
			}
			mblnDisposed = true;
			mblnDisposing = false;
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Determines if the object will save by itself automatically.
		/// </summary>
		public bool AutoSave
		{
			get
			{
				return mblnAutoSave;
			}
			set
			{
				mblnAutoSave = value;
			}
		}

		/// <summary>
		/// Determines if the object is modified and needs a save.
		/// </summary>
		public bool Dirty
		{
			get
			{
				return mblnDirty;
			}
		}

		/// <summary>
		/// Adds a new setting
		/// </summary>
		/// <param name="newSetting">A Setting.</param>
		public void Add(Setting newSetting)
		{
			// The key is written before the value. Item, Update and GetAllItems read the value as
			// the second attribute, so this order must hold.
			XmlElement newElement = cfg.CreateElement(NEWELEMENT);

			XmlAttribute attribute = cfg.CreateAttribute("key");
			attribute.Value = newSetting.Key;
			newElement.Attributes.Append(attribute);

			attribute = cfg.CreateAttribute("value");
			attribute.Value = newSetting.Value;
			newElement.Attributes.Append(attribute);

			// There is no duplicate check. Adding an existing key appends a second element, and
			// lookups then find only the first one.
			xAS.AppendChild(newElement);

			mblnDirty = true;
			if (AutoSave)
			{
				Save();
			}
		}

		/// <summary>
		/// Adds a new setting
		/// </summary>
		/// <param name="Key">Key name.</param>
		/// <param name="Value">Value.</param>
		public Setting Add(string Key, string Value)
		{
			Setting newSetting = new Setting(Key, Value, this);
			Add(newSetting);
			return newSetting;
		}

		/// <summary>
		/// Adds a new setting
		/// </summary>
		/// <param name="Key">Key name.</param>
		/// <param name="iValue">Value.</param>
		public Setting Add(string Key, int iValue)
		{
			Setting newSetting = new Setting(Key, iValue.ToString(), this);
			Add(newSetting);
			return newSetting;
		}

		/// <summary>
		/// Adds a new setting
		/// </summary>
		/// <param name="Key">Key name.</param>
		/// <param name="bValue">Value.</param>
		public Setting Add(string Key, bool bValue)
		{
			Setting newSetting = new Setting(Key, bValue.ToString(), this);
			Add(newSetting);
			return newSetting;
		}

		/// <summary>
		/// Returns a given value for a specified key.
		/// </summary>
		/// <param name="Key">Key from the Setting.</param>
		public Setting Item(string Key)
		{
			XmlNode item;
			// The key goes inside a single-quoted XPath literal, so a key containing ' gives an
			// invalid expression. Only the settings element's own params are searched.
			item = xAS.SelectSingleNode(string.Format(XPATH_KEY_ADD_KEY, Key));
			if (item == null)
			{
				throw new ArgumentOutOfRangeException("Key", Key, "The item you wanted to update does not exists.");
			}

			// Built without a parent, so changing the returned object does not touch the file. Use
			// Update for that.
			Setting newSetting = new Setting();
			newSetting.Key = Key;
			// Attribute 1 is the value, and the key is expected as attribute 0.
			newSetting.Value = item.Attributes.Item(1).Value;

			return newSetting;
		}

		/// <summary>
		/// Looks up the setting by its key and marks the settings as modified.
		/// </summary>
		/// <param name="Setting">Setting whose key is looked up.</param>
		public void RemoveByKey(Setting Setting)
		{
			XmlNode item;
			item = xAS.SelectSingleNode(string.Format(XPATH_KEY_ADD_KEY, Setting.Key));
		    
			mblnDirty = true;
			if (AutoSave)
			{
				Save();
			}
		}

		public void RemoveByKey(string Key)
		{
		}

		/// <summary>
		/// Updates a specified key with a string value.
		/// </summary>
		/// <param name="Key">Key to update.</param>
		/// <param name="Value">Value.</param>
		public Setting Update(string Key, string Value)
		{
			Setting newSetting = new Setting(Key, Value, this);
			Update(newSetting);
			return newSetting;
		}

		/// <summary>
		/// Updates a specified key with an int value.
		/// </summary>
		/// <param name="key">Key to update.</param>
		/// <param name="iValue">Value to add.</param>
		/// <returns></returns>
		public Setting Update(string key, int iValue)
		{
			Setting newSetting = new Setting(key, iValue.ToString(), this);
			Update(newSetting);
			return newSetting;
		}

		/// <summary>
		/// Updates a specified key with a boolean value.
		/// </summary>
		/// <param name="key">Key to update.</param>
		/// <param name="bValue">Value to add.</param>
		/// <returns></returns>
		public Setting Update(string key, bool bValue)
		{
			Setting newSetting = new Setting(key, bValue.ToString(), this);
			Update(newSetting);
			return newSetting;
		}

		/// <summary>
		/// Updates a setting.
		/// </summary>
		/// <param name="newSetting">Setting item to update.</param>
		public void Update(Setting newSetting)
		{
			XmlNode item;
			item = xAS.SelectSingleNode(string.Format(XPATH_KEY_ADD_KEY, newSetting.Key));
			if (item == null)
			{
				throw new ArgumentOutOfRangeException("Key", newSetting.Key, "The item you wanted to update does not exists.");
			}

			// Overwrites the second attribute whatever its name.
			item.Attributes.Item(1).Value = newSetting.Value;

			// With AutoSave on, Dirty is false again once Save below returns.
			mblnDirty = true;
			if (AutoSave)
			{
				Save();
			}
		}

		/// <summary>
		/// Gives the stored setting OldKey the key NewKey.
		/// </summary>
		internal void RenameKey(string OldKey, string NewKey)
		{
			XmlNode item = xAS.SelectSingleNode(string.Format(XPATH_KEY_ADD_KEY, OldKey));
			item.Attributes.Item(0).Value = NewKey;
			mblnDirty = true;
			if (AutoSave)
			{
				Save();
			}
		}

		/// <summary>
		/// Saves the file to disk.
		/// </summary>
		public void Save()
		{
			cfg.Save(mstrFileName);
			// Cleared only after a successful write. If cfg.Save throws, Dirty stays true.
			mblnDirty = false;
		}

		/// <summary>
		/// Fills the array with all the settings.
		/// </summary>
		/// <returns>An array of Setting.</returns>
		private Setting[] GetAllItems()
		{
			XmlNodeList paramNodes;
			XmlAttributeCollection attCol;
			paramNodes = xAS.SelectNodes(XPATH_KEY_ADD);
			Setting[] items = new Setting[paramNodes.Count];
			Setting newSetting;
			// Starts at -1 so the first increment gives index 0.
			int iCtr = -1;
			foreach (XmlNode xSelectedNode in paramNodes)
			{
				iCtr++;
				attCol = xSelectedNode.Attributes;
				// These settings carry this store as parent, so assigning their values during
				// enumeration writes back, and saves when AutoSave is on.
				newSetting = new Setting(attCol.Item(0).Value, attCol.Item(1).Value, this);
				items[iCtr] = newSetting;
			}
			return items;
		}

		/// <summary>
		/// GetEnumerator method for the IEnumerable interface.
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetEnumerator()
		{
			// This is a snapshot taken at enumeration start. Elements added afterwards are not
			// seen by this enumerator.
			maItems = GetAllItems();
			return new Iterator(maItems);
		}

		/// <summary>
		/// Iterator class that participates in iteration over the settings with the foreach loop.
		/// </summary>
		private class Iterator : IEnumerator
		{
			private Setting[] mData;
			private int Index = -1;

			public Iterator(Setting[] Keys)
			{
				mData = Keys;
			}

			/// <summary>
			/// Get the current setting.
			/// </summary>
			public object Current
			{
				get
				{
					return mData[Index];
				}
			}

			/// <summary>
			/// Move forward in the settings.
			/// </summary>
			/// <returns></returns>
			public bool MoveNext()
			{
				Index++;
				// After the last item MoveNext keeps returning false, and Current then throws
				// IndexOutOfRangeException.
				if(Index <= mData.Length-1)
				{
					return true;
				}
				return false;
			}

			/// <summary>
			/// Reset the current setting pointer.
			/// </summary>
			public void Reset()
			{
				Index = -1;
			}
		}
		private XmlDocument cfg = new XmlDocument();
	}
}
