// Stand-in for the native kits' shared models and singleton base (SA.Common): plain results, no native code.
namespace SA.Common.Models
{
    public class Error
    {
        public int Code { get; set; }
        public string Message { get; set; }

        public Error() { }
        public Error(int code, string message) { Code = code; Message = message; }
    }

    // new Result() has succeeded; new Result(new Error(code, message)) has failed.
    public class Result
    {
        public Error Error { get; set; }

        public Result() { }
        public Result(Error error) { Error = error; }

        public bool IsSucceeded => Error == null;
        public bool IsFailed => Error != null;
    }
}

namespace SA.Common.Pattern
{
    public class Singleton<T> where T : class, new()
    {
        static T instance;

        public static T Instance => instance ??= new T();
    }
}
