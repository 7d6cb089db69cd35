/*
 * Parses tab-separated text into named lists of sorted entries and keeps every parsed list in
 * StoreLists.
 */
using Microsoft.Extensions.Configuration;
using SpickzettelClient.Components.Data;

namespace SpickzettelClient.Components.Services;

public class ListIndexingService
{
    private readonly IConfiguration _configuration;

    public readonly List<ListModel> StoreLists;
    
    public ListIndexingService(IConfiguration configuration)
    {
        _configuration = configuration;
        StoreLists = new List<ListModel>();
    }

    public void PopulateList(string name, string list)
    {
        // Empty text adds no list at all.
        if (list == string.Empty)
        {
            return;
        }

        var storeList = new ListModel { Name = name};
        StoreLists.Add(storeList);
        var rows = list.Split(Environment.NewLine);
        foreach (var row in rows)
        {
            var cells = row.Split('\t');
            for (var i = 0; i < cells.Length; i++)
            {
                // Odd cells are values paired with the cell before them, so "1234\tMilk" yields
                // ("milk", "1234", "Milk"); a preceding cell of two characters or fewer drops the
                // pair.
                if (i % 2 != 0 && cells[i - 1].Length > 2)
                {
                    var item = cells[i].Trim().ToLower();
                    storeList.Set.Add((item, cells[i - 1], cells[i]));
                }
            }
        }
    }
}
