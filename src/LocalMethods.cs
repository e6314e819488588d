/*
 * Exposes file encryption, plugin messaging, process lookup and shared-memory operations as
 * methods that usually return a JSON string built from a Result holding a value, a status code and
 * a message. Each dynamic argument is first normalised by a JSON round trip into an ExpandoObject.
 * It is then handed to a delegate that reads named members from it and calls a static helper.
 * Three Execute overloads share this pattern, and each catches exceptions from the delegate and
 * turns them into Exception status with the exception text, so callers check the status instead of
 * catching.
 */
using Newtonsoft.Json;
using System;
using System.Dynamic;
using System.Threading.Tasks;

namespace QuaviVex
{
    public class LocalMethods
    {
        /// <summary>
        /// These methods are marked async but contain no await, so each runs synchronously and
        /// returns an already completed task.
        /// </summary>
        public async Task<object> AES_EncryptFile(dynamic info)
        {
            // The info object must carry sourceFile, desFile and key members, and a missing member
            // makes dynamic binding throw inside the delegate, which Execute reports as Exception
            // status.
            return Execute(new Func<dynamic, object>(i => AesInterface.EncryptFile(i.sourceFile, i.desFile, i.key)), info);
        }
        public async Task<object> AES_DecryptFile(dynamic info)
        {
            return Execute(new Func<dynamic, object>(i => AesInterface.DecryptFile(i.sourceFile, i.desFile, i.key)), info);
        }
        public async Task<object> SendMsg(dynamic info)
        {
            // Passing false skips the Result wrapper, so the caller receives the plugin's return
            // value itself.
            return Execute(new Func<dynamic, object>(i => PluginServiceInterface.PSC_SendMsg(i.szInfo)), info, false);
        }
        public async Task<object> SendMsg2(dynamic info)
        {
            return Execute(new Func<dynamic, object>(i => PluginServiceInterface.PSC_SendMsg2(i.szInfo)), info, false);
        }
        public async Task<object> SendMsg3(dynamic info)
        {
            // Unlike the other two senders, this one also reads szResultId from info.
            return Execute(new Func<dynamic, object>(i => PluginServiceInterface.PSC_SendMsg3(i.szInfo, i.szResultId)), info, false);
        }
        public async Task<object> ReleaseConnecter()
        {
            // Uses the parameterless Execute, so the JSON result holds true on success and false
            // after an exception.
            return Execute(() => { PluginServiceInterface.PSC_ReleaseConnecter(); });
        }
        public async Task<object> ReleaseBuff(dynamic info)
        {
            return Execute(new Action<dynamic>(i => { PluginServiceInterface.PSC_ReleaseBuff(i.szBuff); }), info);
        }

        public async Task<object> ReleaseBuff3(dynamic info)
        {
            return Execute(new Action<dynamic>(i => { PluginServiceInterface.PSC_ReleaseBuff3(i.szId); }), info);
        }
        public async Task<object> GetPIDByProcessName(dynamic info)
        {
            return Execute(new Func<dynamic, object>(i => Kernel32Interface.GetPIDByProcessName(i.processName)), info);
        }
        public async Task<object> GetProcessPathByPID(dynamic info)
        {
            return Execute(new Func<dynamic, object>(i => Kernel32Interface.GetProcessPathByPID(i.pID)), info);
        }
        public async Task<object> GetProcessPathByProcessName(dynamic info)
        {
            return Execute(new Func<dynamic, object>(i => Kernel32Interface.GetProcessPathByProcessName(i.processName)), info);
        }

        /// <summary>
        /// The data string goes straight to ShareMemory.WriteNew without the JSON round trip used
        /// by the dynamic methods.
        /// </summary>
        public async Task<object> WriteSharedMemory(string data)
        {
            object result = null;
            string message = string.Empty;
            var status = ResultStatusEnum.Ok;
            try
            {
                result = ShareMemory.WriteNew(data);
            }
            catch (Exception e)
            {
                status = ResultStatusEnum.Exception;
                message = e.Message;
            }
            return JsonConvert.SerializeObject(new Result(result, (int)status, message));
        }
        /// <summary>
        /// Not async, so the JSON string is returned directly rather than inside a Task.
        /// </summary>
        public object ReadSharedMemory()
        {
            object result = null;
            string message = string.Empty;
            var status = ResultStatusEnum.Ok;
            try
            {
                result = ShareMemory.ReadNew();
            }
            catch (Exception e)
            {
                status = ResultStatusEnum.Exception;
                message = e.Message;
            }
            return JsonConvert.SerializeObject(new Result(result, (int)status, message));
        }

        private object Execute(Func<object, object> func, object info, bool shouldWrap = true)
        {
            object result = null;
            string message = string.Empty;

            // The round trip converts whatever object the host passed into an ExpandoObject, so
            // member access such as i.key resolves by name; it runs outside the try, so a failure
            // here reaches the caller instead of becoming Exception status.
            dynamic obj = JsonConvert.DeserializeObject<ExpandoObject>(JsonConvert.SerializeObject(info));

            var status = ResultStatusEnum.Ok;
            try
            {
                result = func(obj);
            }
            catch (Exception e)
            {
                status = ResultStatusEnum.Exception;
                message = e.Message;
            }
            //不修改的话，js这边直接返回字符串会被双引号包起来。
            if (!shouldWrap)
            {
                // On this path the status and message are dropped, so a delegate that throws
                // yields null here rather than an error result.
                return result;
            }
            return JsonConvert.SerializeObject(new Result(result, (int)status, message));
        }
        private object Execute(Action<object> func, object info)
        {
            // An Action has no return value, so true or false fills the Result's value slot
            // instead.
            bool status = true;
            string message = string.Empty;
            ResultStatusEnum resultStatus = ResultStatusEnum.Ok;
            dynamic obj = JsonConvert.DeserializeObject<ExpandoObject>(JsonConvert.SerializeObject(info));
            try
            {
                func(obj);
            }
            catch (Exception e)
            {
                status = false;
                resultStatus = ResultStatusEnum.Exception;
                message = e.Message;
            }
            return JsonConvert.SerializeObject(new Result(status, (int)resultStatus, message));
        }
        private object Execute(Action func)
        {
            bool result = true;
            string message = string.Empty;
            ResultStatusEnum resultStatus = ResultStatusEnum.Ok;
            try
            {
                func();
            }
            catch (Exception e)
            {
                result = false;
                resultStatus = ResultStatusEnum.Exception;
                message = e.Message;
            }
            return JsonConvert.SerializeObject(new Result(result, (int)resultStatus, message));
        }
    }
}
