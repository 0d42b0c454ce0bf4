// Stand-in for UnityEngine.AndroidJavaClass/AndroidJavaObject: the device and the game's Java plugin
// are not here. It answers the plugin calls the game's Helper makes: a permission is granted once
// requested (the request is printed, then the object named in it gets its granted message), a share
// is printed with its title, text and image size, an alert dialog is printed.
using System;
using System.Collections.Generic;
using UnityHost;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly HashSet<string> granted = new HashSet<string>();
        readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className.Substring(className.LastIndexOf('.') + 1);
        }

        public void CallStatic(string method, params object[] args)
        {
            if (method == "requestPermission")
            {
                string permission = (string)args[0], receiver = (string)args[1], grantedMessage = (string)args[2];
                granted.Add(permission);
                Engine.Print("permission asked: " + permission);
                Engine.Later(() => GameObject.Find(receiver).SendMessage(grantedMessage, permission));
            }
            else if (method == "shareImage")
            {
                string image = "no image";
                if (!string.IsNullOrEmpty((string)args[2]))
                {
                    Texture2D t = new Texture2D(1, 1);
                    t.LoadImage(Convert.FromBase64String((string)args[2]));
                    image = "image " + t.width + "x" + t.height;
                }
                Engine.Print("share: " + args[0] + " | " + args[1] + " | " + image);
            }
            else if (method == "showAlertDialog")
                Engine.Print("alert: " + args[1] + " | " + args[2] + " | " + args[3] + " | " + args[5]);
        }

        public T CallStatic<T>(string method, params object[] args)
        {
            if (method == "hasPermission") return (T)(object)granted.Contains((string)args[0]);
            return default(T);
        }

        public T GetStatic<T>(string field)
        {
            return default(T);
        }
    }
}
