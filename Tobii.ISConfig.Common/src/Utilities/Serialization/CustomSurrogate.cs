/*
 * Lets a DataContractSerializer handle System.Windows.Size and System.Drawing.Size by swapping
 * each one for a surrogate type when writing and swapping it back when reading.
 * GetDataContractType tells the serializer which contract type to expect. GetObjectToSerialize
 * converts the instance before it is written, and GetDeserializedObject turns the surrogate that
 * was read back into the original struct. Every other type and object passes through unchanged.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.Serialization;
using System.CodeDom;
using System.Drawing;
using System.Windows;

namespace Tobii.ISConfig.Common.Utilities.Serialization
{
    public class CustomSurrogate : IDataContractSurrogate
    {
        public Type GetDataContractType(Type type)
        {            
            // The type comparison is exact, so a nullable Size is not mapped and is returned
            // unchanged.
            if (type.Equals(typeof(System.Windows.Size)))
                return typeof(SizeSurrogated);
            if (type.Equals(typeof(System.Drawing.Size)))
                return typeof(DrawingSizeSurrogated);
            return type;
        }

        public object GetObjectToSerialize(object obj, Type targetType)
        {
            if (obj is System.Windows.Size)
                return new SizeSurrogated((System.Windows.Size)obj);
            if (obj is System.Drawing.Size)
                return new DrawingSizeSurrogated((System.Drawing.Size)obj);
            return obj;
        }

        public object GetDeserializedObject(object obj, Type targetType)
        {
            if (obj is SizeSurrogated)
                return ((SizeSurrogated)obj).Size;

            if (obj is DrawingSizeSurrogated)
                return ((DrawingSizeSurrogated)obj).Size;

            return obj;
        }
       

        public object GetCustomDataToExport(MemberInfo memberInfo, Type dataContractType)
        {
            return null;
        }

        public object GetCustomDataToExport(Type clrType, Type dataContractType)
        {
            return null;
        }

        public void GetKnownCustomDataTypes(Collection<Type> customDataTypes)
        {
        }
        
        public Type GetReferencedTypeOnImport(string typeName, string typeNamespace, object customData)
        {
            // Matches on the short type name only and ignores typeNamespace; returning null for
            // any other name leaves the imported type to the serializer's default handling.
            if (typeName.Equals(typeof(SizeSurrogated).Name))
                return typeof(System.Windows.Size);
            if (typeName.Equals(typeof(DrawingSizeSurrogated).Name))
                return typeof(System.Drawing.Size);

            return null;
        }

        public System.CodeDom.CodeTypeDeclaration ProcessImportedType(System.CodeDom.CodeTypeDeclaration typeDeclaration, System.CodeDom.CodeCompileUnit compileUnit)
        {
            return typeDeclaration;
        }
    }
}
