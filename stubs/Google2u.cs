// Stand-in for the Google2u plug-in: in Unity the editor imports a sheet into the DB component;
// here the component fills its rows from data/<ClassName>.csv beside the program when it is made.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Google2u {
    public interface IGoogle2uDB { }

    public interface IGoogle2uRow { }

    public abstract class Google2uComponentBase : MonoBehaviour {
        //派生クラスのRowsは基底のコンストラクタより前に作られている
        protected Google2uComponentBase() {
            string path = Path.Combine(AppContext.BaseDirectory, "data", GetType().Name + ".csv");
            // A missing file leaves Rows empty without any error.
            if (!File.Exists(path)) return;
            List<List<string>> lines = ParseCsv(File.ReadAllText(path));
            //1行目は列名
            for (int i = 1; i < lines.Count; i++) {
                AddRowGeneric(lines[i]);
            }
        }

        public abstract void AddRowGeneric(List<string> input);
        public abstract void Clear();

        //"..."の中のカンマと改行はセルの一部、""は"
        static List<List<string>> ParseCsv(string text) {
            var lines = new List<List<string>>();
            var line = new List<string>();
            var cell = new StringBuilder();
            bool quoted = false;
            char prev = '\0';
            foreach (char c in text + "\n") {
                if (c == '"') {
                    if (!quoted && prev == '"') cell.Append('"');
                    quoted = !quoted;
                } else if (quoted || (c != ',' && c != '\n' && c != '\r')) {
                    cell.Append(c);
                } else if (c != '\r') {
                    line.Add(cell.ToString());
                    cell.Clear();
                    if (c == '\n') {
                        if (line.Count > 1 || line[0].Length > 0) lines.Add(line);
                        line = new List<string>();
                    }
                }
                prev = c;
            }
            return lines;
        }
    }
}
