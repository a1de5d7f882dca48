// Stands in for the recipe web service: the recipe of the day out of recipes.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Lorrovik.Models.Entities;

namespace Lorrovik.Stubs
{
    public static class RecipeService
    {
        public static async Task Start(string address)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(address);
            listener.Start();
            while (true)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                HttpListenerResponse response = context.Response;
                if (context.Request.Headers["Authorization"]?.StartsWith("Bearer ") != true)
                {
                    response.StatusCode = 401;
                }
                else
                {
                    var recipes = JsonConvert.DeserializeObject<List<Recipe>>(File.ReadAllText("recipes.json"));
                    Recipe recipe = null;
                    if (recipes.Count > 0)
                    {
                        recipe = recipes[DateTime.Now.DayOfYear % recipes.Count];
                        recipe.ImagePath = address + "images/" + recipe.ServerId + "-" + context.Request.QueryString["size"] + ".jpg";
                    }
                    response.OutputStream.Write(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(recipe)));
                }
                response.Close();
            }
        }
    }
}
