/*
 * Pairs a text with an integer id. The class is internal to the assembly.
 */
namespace QuasaTia.Models
{
    class Item
    {
        public Item(string text, int id)
        {
            Id = id;
            Text = text;
        }

        public int Id { get; set; }

        public string Text { get; set; }
    }
}
