// Stand-in for TypeReferences (ClassTypeReference and its inspector attributes): a serializable reference to a
// class, kept as the class's name and turned back into its System.Type on demand.
using System;
using UnityEngine;

namespace TypeReferences
{
    [Serializable]
    public sealed class ClassTypeReference
    {
        [SerializeField] private string _classRef;
        [NonSerialized] private Type _type;

        public ClassTypeReference()
        {
        }

        public ClassTypeReference(string assemblyQualifiedClassName)
        {
            _classRef = assemblyQualifiedClassName;
        }

        // The class named by the stored name (assembly-qualified or full name); null when none is stored or found.
        public Type Type
        {
            get
            {
                if (_type == null && !string.IsNullOrEmpty(_classRef))
                {
                    _type = Resolve(_classRef);
                }
                return _type;
            }
        }

        public static implicit operator Type(ClassTypeReference typeReference)
        {
            return typeReference == null ? null : typeReference.Type;
        }

        public override string ToString()
        {
            return Type != null ? Type.FullName : "(None)";
        }

        private static Type Resolve(string name)
        {
            var type = Type.GetType(name, false);
            if (type != null) return type;
            string fullName = name.Split(',')[0].Trim();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(fullName, false);
                if (type != null) return type;
            }
            return null;
        }
    }

    // Limits the inspector's choice to classes deriving from the given base type.
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ClassExtendsAttribute : PropertyAttribute
    {
        public ClassExtendsAttribute(Type baseType)
        {
            BaseType = baseType;
        }

        public Type BaseType { get; private set; }
    }

    // Limits the inspector's choice to classes implementing the given interface.
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ClassImplementsAttribute : PropertyAttribute
    {
        public ClassImplementsAttribute(Type interfaceType)
        {
            InterfaceType = interfaceType;
        }

        public Type InterfaceType { get; private set; }
    }
}
