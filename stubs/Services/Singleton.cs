// Stand-in for the plugins' singleton base (SA.Common.Pattern): the one instance of T, made on first use.
namespace SA.Common.Pattern
{
	public abstract class Singleton<T> where T : Singleton<T>, new()
	{
		static T instance;
		// a new scene is a new launch: signed out again
		static Singleton() { UnityEngine.Host.Unloading += () => instance = null; }
		public static T Instance { get { return instance ?? (instance = new T()); } }
	}
}
