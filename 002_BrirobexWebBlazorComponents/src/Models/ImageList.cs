/*
 * Wraps an image list and records edits for later saving: ids of removed saved images, added
 * images, and saved images whose position changed. Every add, insert, remove and indexer set
 * renumbers Sequence to match the list index. An Id of 0 is treated as unsaved: removing such an
 * image records no id, and moving it doesn't flag it. The passed list is stored as is, so changes
 * made to it directly are not tracked.
 */
using System.Collections;
using Portable.Dtos.Images;

namespace Brirobex.WebBlazor.Components.Models;

public class ImageList : IList<ImageDto>
{
    private readonly IList<ImageDto> _images;
    private readonly HashSet<long> _removedImageIds = [];
    private readonly List<ImageDto> _addedImages = [];
    private readonly HashSet<ImageDto> _reorderedImages = [];

    public ImageList(IList<ImageDto> images)
    {
        _images = images;
    }

    public ImageList() : this(new List<ImageDto>()) { }

    public IReadOnlySet<long> RemovedImageIds => _removedImageIds;
    public IReadOnlyList<ImageDto> AddedImages => _addedImages;
    public IReadOnlySet<ImageDto> ReorderedImages => _reorderedImages;

    public void Add(ImageDto item)
    {
        Insert(_images.Count, item);
    }

    public bool Remove(ImageDto item)
    {
        // A null item or an item not in the list changes nothing and returns false.
        if (item == null || !_images.Remove(item))
            return false;

        if (_addedImages.Contains(item))
        {
            _addedImages.Remove(item);
        }

        if (_reorderedImages.Contains(item))
        {
            _reorderedImages.Remove(item);
        }
        
        // Only nonzero ids are recorded, because an unsaved image has nothing to delete.
        if (item.Id != 0)
        {
            _removedImageIds.Add(item.Id);
        }
        
        RecalculateSequences();
        return true;
    }

    public void Insert(int index, ImageDto item)
    {
        if (item == null)
            return;

        _images.Insert(index, item);
        _addedImages.Add(item);
        // Re-adding a removed saved image cancels its removal, but it still appears in
        // AddedImages.
        if (_removedImageIds.Contains(item.Id))
        {
            // if it was removed and then added back in
            _removedImageIds.Remove(item.Id);
        }
        RecalculateSequences();
    }

    public void RemoveAt(int index)
    {
        var item = this[index];
        Remove(item);
    }

    public void Clear()
    {
        // Removes from the end so the indexes of the remaining items don't shift during the loop.
        for (int i = _images.Count - 1; i >= 0; i--)
        {
            RemoveAt(i);
        }
    }

    public bool Contains(ImageDto item) => _images.Contains(item);

    public void CopyTo(ImageDto[] array, int arrayIndex) => _images.CopyTo(array, arrayIndex);

    public int Count => _images.Count;

    public bool IsReadOnly => _images.IsReadOnly;

    public int IndexOf(ImageDto item) => _images.IndexOf(item);

    public ImageDto this[int index] {
        get => _images[index];
        // Setting is a remove then an insert, so the old image is tracked as removed and the new
        // one as added.
        set {
            RemoveAt(index);
            Insert(index, value);
        }
    }

    public IEnumerator<ImageDto> GetEnumerator() => _images.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    
    /// <summary>
    /// Sequence is set to the list position, and saved images whose position changes are flagged as
    /// reordered. Unsaved images get their Sequence set too but are not flagged.
    /// </summary>
    private void RecalculateSequences() {
        for (var i = 0; i < _images.Count; i++) {
            var dto = _images[i];
            if (dto.Sequence != i) {
                // If the sequence has changed, then reorder
                dto.Sequence = i;
                if (dto.Id != 0)
                    _reorderedImages.Add(dto);                
            }
        }
    }
}
