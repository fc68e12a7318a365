/*
 * Reads properties, creates objects and calls methods by name through reflection, used for example
 * by NavigationHelper to reach protected visual-tree members. PropertyInfo lookups go through a
 * static two-level cache: the object's runtime type, then the property name joined with the
 * binding flags. Dotted paths such as "A.B" are split and resolved one segment at a time. Most
 * failures come back as null or false instead of exceptions, so a null result can mean a missing
 * member, a getter that threw, or a real null value.
 */
using System;
using System.Collections;
using System.Reflection;


namespace LANVITOR.BaseWPFComponents.Utilities
{
	public class ReflectionHelper
	{
		private object _obj;
		private Type _objectType;
		/// <summary>
		/// The cache is static and keyed by type, then property name and flags; it is shared by all
		/// instances.
		/// </summary>
		private static Hashtable _objectCache = new Hashtable();
		/// <summary>
		/// Includes non-public and instance members, which is what lets callers read protected
		/// members such as VisualChildrenCount.
		/// </summary>
		private static BindingFlags _staticDefaultFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		private BindingFlags _flags = ReflectionHelper._staticDefaultFlags;

		public ReflectionHelper(object obj)
		{
			this.ObjectReflectedOn = obj;
		}

		#region Properties
		#region Instance Properties
		/// <summary>
		/// Gets or sets the obj the property or method will be reflected on
		/// </summary>
		public object ObjectReflectedOn
		{
			get { return _obj; }
			set
			{
				// Keeping the runtime type in step with the object lets the instance methods pass
				// it straight to the static overloads.
				_obj = value;
				if (value != null)
				{
					_objectType = value.GetType();
				}
				else
				{
					_objectType = null;
				}
			}
		}
		/// <summary>
		/// Gets or sets the default flags used when not passed in
		/// </summary>
		public BindingFlags Flags
		{
			get
			{
				return _flags;
			}
			set
			{
				// FlushHashTable replaces the static cache, so setting Flags on any instance
				// empties the cache for every instance and for the static methods too; entries are
				// simply looked up again.
				_flags = value;
				//Clear the cache
				this.FlushHashTable();
			}
		}
		#endregion

		#endregion

		#region Methods

		#region Instance Methods
		private void FlushHashTable()
		{
			_objectCache=new Hashtable();
		}

		#endregion

		#region Static Methods

		#region PropertyInfo
		public static PropertyInfo GetPropertyInfo(object obj, string property)
		{
			return GetPropertyInfo(obj, property, _staticDefaultFlags);
		}
		public static PropertyInfo GetPropertyInfo(object obj, string property, BindingFlags flags)
		{
			if (obj == null)
				return null;
			return GetPropertyInfo(obj, obj.GetType(), property, flags);
		}
		private static PropertyInfo GetPropertyInfo(object obj, Type objType, string property, BindingFlags flags)
		{
			if (objType == null)
			{
				return null;
			}
			// Keyed by the runtime type, so a base type and a derived type get separate caches.
			Hashtable objCache = _objectCache[objType] as Hashtable;
			if (objCache == null)
			{
				//Create a new cache and store again
				objCache = new Hashtable();
				_objectCache[objType] = objCache;
			}
			// Only successful lookups are cached, so a missing property is searched again on every
			// call; each set of flags has its own entry.
			string cacheKey = property + "|" + flags;
			PropertyInfo cachedPropertyInfo = objCache[cacheKey] as PropertyInfo;
			if (cachedPropertyInfo == null)
			{
				// Type.GetProperty throws AmbiguousMatchException when more than one property of
				// that name matches the flags.
				cachedPropertyInfo = objType.GetProperty(property, flags);
				if (cachedPropertyInfo != null)
				{
					objCache[cacheKey] = cachedPropertyInfo;
				}
			}
			if (cachedPropertyInfo == null)
			{
				return null;
			}
			return cachedPropertyInfo;
		}

		#endregion

		#region Property Exists

		/// <summary>
		/// Check for multiple tiered property
		/// </summary>
		private static bool PropertyExistsRecursive(Type objType, string property, BindingFlags flags)
		{
			if (property == null || property.Length == 0)
			{
				return false;
			}
			// Each segment is checked against the declared PropertyType of the previous one, not
			// against a runtime value, and the cache is not used; an empty segment, as in "A..B",
			// returns false.
			string[] properties = property.Split('.');
			for (int index = 0; index < properties.Length; ++index)
			{
				if(objType==null)
				{
					return false;
				}
				string currentProperty = properties[index];
				if (currentProperty == null)
				{
					return false;
				}
				PropertyInfo cachedPropertyInfo = objType.GetProperty(currentProperty, flags);
				if (cachedPropertyInfo == null)
				{
					return false;
				}
				objType = cachedPropertyInfo.PropertyType;
			}
			return true;
		}

		public bool PropertyExists(string property)
		{
			return PropertyExists(this.ObjectReflectedOn, _objectType, property, Flags);
		}

		public static bool PropertyExists(object obj, string property)
		{
			if(obj == null)
				return false;
			return PropertyExists(obj, obj.GetType(), property, _staticDefaultFlags);
		}
		public static bool PropertyExists(object obj, Type objType, string property, BindingFlags flags)
		{
			if (objType == null)
			{
				return false;
			}
			if (property == null)
			{
				return false;
			}
			// Any dot sends the name to the path walk; a plain name goes through the cached
			// lookup.
			if (property.IndexOf('.') > -1)
			{
				return PropertyExistsRecursive(objType, property, flags);
			}
			return GetPropertyInfo(obj, objType, property, flags) != null;
		}

		#endregion


		#region Property Get
		public object GetProperty(string property)
		{
			return GetProperty(this.ObjectReflectedOn, _objectType, property, Flags);
		}
		public static object GetProperty(object obj, string property)
		{
			if(obj == null)
				return null;
			return GetProperty(obj, obj.GetType(), property, _staticDefaultFlags);
		}
		public static object GetProperty(object obj, Type objType, string property, BindingFlags flags)
		{
			if (obj == null || objType == null)
			{
				return null;
			}
			if (property == null || property.Length == 0)
			{
				return null;
			}
			if (property.IndexOf('.') > -1)
			{
				return GetPropertyRecursive(obj, property, flags);
			}
			PropertyInfo cachedPropertyInfo = GetPropertyInfo(obj, objType, property, flags);
			if (cachedPropertyInfo == null)
			{
				return null;
			}
			try
			{
				// A getter that throws is caught and turned into null below.
				return cachedPropertyInfo.GetValue(obj, flags, null, null, null);
			}
			catch (Exception)
			{
				//Exception swallowed
			}
			return null;
		}

		#endregion

		#region Assemblies and Properties

		public static object CreateObject(Assembly objAssembly, Type objType, object[] arguments)
		{
			if (objAssembly == null || objType == null)
			{
				return null;
			}
			// Only the type's FullName is used, and it is looked up in objAssembly, which need not
			// be the assembly that defines objType.
			return CreateObject(objAssembly, objType.FullName, arguments);
		}

		public static object CreateObject(Assembly objAssembly, string typeName, object[] arguments)
		{
			if (objAssembly == null || typeName == null)
			{
				 return null;
			}
			object result = null;
			try
			{
				// The name is matched case-insensitively and non-public constructors are allowed;
				// an unknown type gives null, and exceptions from the constructor are swallowed.
				result = objAssembly.CreateInstance(typeName, true, _staticDefaultFlags, null, arguments, null, null);
			}
			catch
			{
				//Swallow
			}
			return result;
		}

		public static object CreateObject(Assembly objAssembly, Type objType)
		{
			return CreateObject(objAssembly, objType, null);
		}
		public static object CreateObject(Assembly objAssembly, string typeName)
		{
			return CreateObject(objAssembly, typeName, null);
		}

		public static Assembly GetAssembly(string assemblyName)
		{
			// Only assemblies already loaded are searched, and the first one whose simple name
			// matches is returned.
			Assembly[] assemblies = System.AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly assemblyItem in assemblies)
			{
				if (assemblyItem.GetName().Name == assemblyName)
				{
					return assemblyItem;
				}
			}
			return null;
		}
		#endregion

		#region PropertyGet Helpers
		private object GetPropertyRecursive(string property)
		{
			return GetPropertyRecursive(this.ObjectReflectedOn, property, this.Flags);
		}
		private static object GetPropertyRecursive(object obj, string property, BindingFlags flags)
		{
			// For "A.B", A is read from obj and B from the value of A, each using that value's
			// runtime type; a null value at any step ends the walk with null.
			string[] properties = property.Split('.');
			object returnValue = obj;
			foreach (string propertyItem in properties)
			{
				if (returnValue == null)
				{
					return null;
				}
				returnValue = GetProperty(returnValue, returnValue.GetType(), propertyItem, flags);
			}
			return returnValue;
		}

		#endregion
		#region Property Set Methods

		public void SetProperty(string property, object setValue)
		{
			if (_obj == null)
			{
				return;
			}
			Type propertyType = _obj.GetType();
			// Bypasses the cache and accepts only a plain name, not a dotted path; a missing
			// property or a failing setter is ignored.
			PropertyInfo cachedPropertyInfo = propertyType.GetProperty(property, this._flags);
			if (cachedPropertyInfo == null)
			{
				return;
			}
			try
			{
				cachedPropertyInfo.SetValue(_obj, setValue, this._flags, null, null, null);
			}
			catch(Exception)
			{
			}
		}
		#endregion

		public static object CallMethod(object obj, string methodName, object[] methodParams)
		{
			// Always uses these fixed flags rather than Flags, so static methods are not found; a
			// null obj throws, an overloaded name throws AmbiguousMatchException, and an exception
			// in the called method is not caught here.
			MethodInfo call = obj.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (null == call)
			{
				return null;
			}
			return call.Invoke(obj, methodParams);
		}
		#endregion
		#endregion

	}
}
