using System;

namespace DevExpress.Xpo {
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct | AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class PersistentAttribute : Attribute {
		public static readonly Type AttributeType = typeof(PersistentAttribute);
	}
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct | AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class NonPersistentAttribute : Attribute {
		public static readonly Type AttributeType = typeof(NonPersistentAttribute);
	}
	/// <summary>
	/// Marks the member that identifies an object.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class KeyAttribute : Attribute {
	}
	/// <summary>
	/// Pairs a reference with the collection of the other class that has the same name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class AssociationAttribute : Attribute {
		public AssociationAttribute(string name) {
			Name = name;
		}
		public string Name { get; private set; }
	}
}
