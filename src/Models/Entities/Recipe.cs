/*
 * A recipe's service id, name and image path, read from JSON.
 */
namespace Lorrovik.Models.Entities
{
    public class Recipe
    {
        public int ServerId { get; set; }

        public string Name { get; set; }

        public string ImagePath { get; set; }
    }
}
