// Does the JavaScript host's part: each input line is "Method input"; the answer is printed on one line.
using Newtonsoft.Json;
using QuaviVex;

var methods = new LocalMethods();
string line;
while ((line = Console.ReadLine()) != null)
{
    var parts = line.Split(' ', 2);
    var input = parts.Length > 1 ? parts[1] : "";
    var method = typeof(LocalMethods).GetMethod(parts[0]);
    var inputs = method.GetParameters()
        .Select(p => p.ParameterType == typeof(string) ? input : JsonConvert.DeserializeObject(input))
        .ToArray();
    var answer = method.Invoke(methods, inputs);
    Console.WriteLine(answer is Task<object> task ? task.Result : answer);
}
