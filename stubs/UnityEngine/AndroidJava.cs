// Stand-in for the Unity engine's bridge to Java (AndroidJavaClass, AndroidJavaObject,
// AndroidJavaProxy, AndroidJavaRunnable). A Java class is reached by its name: it is the stand-in
// in stubs/Java whose full C# name is the Java name. Methods are matched as JNI matches them, by
// name, argument types and return type.
using System;
using System.Reflection;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        private const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        protected Type javaClass;
        private object instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            javaClass = FindClass(className);
            instance = Activator.CreateInstance(javaClass, Array.ConvertAll(args, Unwrap));
        }

        protected AndroidJavaObject(Type javaClass, object instance)
        {
            this.javaClass = javaClass;
            this.instance = instance;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(instance, methodName, typeof(void), args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)Invoke(instance, methodName, typeof(T), args);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(null, methodName, typeof(void), args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)Invoke(null, methodName, typeof(T), args);
        }

        public T GetStatic<T>(string fieldName)
        {
            FieldInfo field = javaClass.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (field == null || !Fits(field.FieldType, typeof(T)))
                throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
            return (T)Wrap(field.GetValue(null), typeof(T));
        }

        protected static Type FindClass(string className)
        {
            Type type = typeof(AndroidJavaObject).Assembly.GetType(className);
            if (type == null)
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            return type;
        }

        private object Invoke(object target, string methodName, Type returnType, object[] args)
        {
            object[] javaArgs = Array.ConvertAll(args, Unwrap);
            foreach (MethodInfo method in javaClass.GetMethods(Members))
            {
                if (method.Name == methodName && method.IsStatic == (target == null) && Fits(method.ReturnType, returnType) && Accepts(method.GetParameters(), javaArgs))
                    return Wrap(method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, javaArgs, null), returnType);
            }
            // Unity throws AndroidJavaException when no method matches. Here it is a plain
            // Exception, so a catch written for AndroidJavaException will not see it.
            throw new Exception("java.lang.NoSuchMethodError: " + javaClass.FullName + "." + methodName);
        }

        private static bool Accepts(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length != args.Length)
                return false;
            for (int i = 0; i < args.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                if (args[i] == null ? type.IsValueType : type.IsValueType ? args[i].GetType() != type : !type.IsInstanceOfType(args[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A C# AndroidJavaObject stands for any Java object; a primitive or a string must match exactly.
        /// </summary>
        private static bool Fits(Type javaType, Type csharpType)
        {
            if (csharpType == typeof(AndroidJavaObject))
                return !javaType.IsValueType && javaType != typeof(string);
            return javaType == csharpType;
        }

        private static object Unwrap(object arg)
        {
            AndroidJavaObject javaObject = arg as AndroidJavaObject;
            return javaObject != null ? javaObject.instance : arg;
        }

        internal static object Wrap(object value, Type csharpType)
        {
            if (value == null || csharpType != typeof(AndroidJavaObject))
                return value;
            return new AndroidJavaObject(value.GetType(), value);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(FindClass(className), null)
        {
        }
    }

    /// <summary>
    /// A C# object that implements a Java interface: the Java side calls its methods, public or
    /// not, by name, and Java objects reach them as AndroidJavaObject.
    /// </summary>
    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
        }

        public virtual void Invoke(string methodName, params object[] javaArgs)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                throw new Exception("java.lang.NoSuchMethodError: " + javaInterface + "." + methodName);
            object[] args = Array.ConvertAll(javaArgs, arg => AndroidJavaObject.Wrap(arg, arg is string || arg is ValueType ? null : typeof(AndroidJavaObject)));
            method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
