// Stand-in (not part of the product) for the outside property bag library that 003 uses
// (namespace ThePropertyBag.Windows.Forms), which no package registry here serves: a bag of
// property specifications that a PropertyGrid shows as properties, asking the bag's owner for each
// value (GetValue) and handing it each edit (SetValue).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ThePropertyBag.Windows.Forms
{
	public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);

	public class PropertySpecEventArgs : EventArgs
	{
		public PropertySpecEventArgs(PropertySpec property, object value)
		{
			Property = property;
			Value = value;
		}

		public PropertySpec Property { get; }

		public object Value { get; set; }
	}

	/// <summary>
	/// One property of a bag: its name, type, category (null for none), description and further
	/// attributes (such as ReadOnlyAttribute.Yes).
	/// </summary>
	public class PropertySpec
	{
		internal readonly Type Type;
		internal readonly string Category;
		internal readonly string Description;

		public PropertySpec(string name, Type type, string category, string description)
		{
			Name = name;
			Type = type;
			Category = category;
			Description = description;
		}

		public string Name { get; }

		public Attribute[] Attributes { get; set; } = new Attribute[0];
	}

	public class PropertyBag : ICustomTypeDescriptor
	{
		public List<PropertySpec> Properties { get; } = new List<PropertySpec>();

		public event PropertySpecEventHandler GetValue;

		public event PropertySpecEventHandler SetValue;

		private class SpecDescriptor : PropertyDescriptor
		{
			private readonly PropertyBag bag;
			private readonly PropertySpec spec;

			public SpecDescriptor(PropertyBag bag, PropertySpec spec, Attribute[] attributes) : base(spec.Name, attributes)
			{
				this.bag = bag;
				this.spec = spec;
			}

			public override Type ComponentType => typeof(PropertyBag);
			public override bool IsReadOnly => Attributes.Matches(ReadOnlyAttribute.Yes);
			public override Type PropertyType => spec.Type;
			public override bool CanResetValue(object component) => false;
			public override void ResetValue(object component) { }
			public override bool ShouldSerializeValue(object component) => false;

			public override object GetValue(object component)
			{
				PropertySpecEventArgs e = new PropertySpecEventArgs(spec, null);
				bag.GetValue?.Invoke(bag, e);
				return e.Value;
			}

			public override void SetValue(object component, object value)
			{
				bag.SetValue?.Invoke(bag, new PropertySpecEventArgs(spec, value));
			}
		}

		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			return new PropertyDescriptorCollection(Properties.Select(spec =>
			{
				List<Attribute> specAttributes = new List<Attribute>(spec.Attributes) { new DescriptionAttribute(spec.Description) };
				if (spec.Category != null)
					specAttributes.Add(new CategoryAttribute(spec.Category));
				return (PropertyDescriptor)new SpecDescriptor(this, spec, specAttributes.ToArray());
			}).ToArray());
		}

		public PropertyDescriptorCollection GetProperties() => GetProperties(null);
		public AttributeCollection GetAttributes() => TypeDescriptor.GetAttributes(this, true);
		public string GetClassName() => TypeDescriptor.GetClassName(this, true);
		public string GetComponentName() => TypeDescriptor.GetComponentName(this, true);
		public TypeConverter GetConverter() => TypeDescriptor.GetConverter(this, true);
		public EventDescriptor GetDefaultEvent() => TypeDescriptor.GetDefaultEvent(this, true);
		public PropertyDescriptor GetDefaultProperty() => null;
		public object GetEditor(Type editorBaseType) => TypeDescriptor.GetEditor(this, editorBaseType, true);
		public EventDescriptorCollection GetEvents() => TypeDescriptor.GetEvents(this, true);
		public EventDescriptorCollection GetEvents(Attribute[] attributes) => TypeDescriptor.GetEvents(this, attributes, true);
		public object GetPropertyOwner(PropertyDescriptor pd) => this;
	}
}
