using System;
using System.Collections.Generic;
using Icm.MediaGis.Core;
using VideoTimeline.TracksCore;

namespace VideoTimeline.RTreeCore
{
    /// <summary>
    /// The R-tree over the bounds of a track's items. Its pages are kept in the track's storage
    /// and its root, depth, page size and extent in the track header. A page that grows past
    /// BucketSize entries is split in two halves along the time axis.
    /// </summary>
    public class TrackRTree
    {
        /// <summary>
        /// Items less than this wide and tall (in world units) are left out of searches that apply
        /// the minimum draw limit: they would not show.
        /// </summary>
        private const double MinDrawLimit = 1.0;

        private Track _Track;

        public TrackRTree(Track track)
        {
            _Track = track;
        }

        private ITrackStorage Storage
        {
            get { return _Track.Storage; }
        }

        #region box tests

        /// <summary>
        /// True when a contains b (edges may touch).
        /// </summary>
        public static bool Contains_rect(RectReal a, RectReal b)
        {
            return a.Xmin <= b.Xmin && a.Ymin <= b.Ymin && a.Xmax >= b.Xmax && a.Ymax >= b.Ymax;
        }

        /// <summary>
        /// True when the boxes have a point in common.
        /// </summary>
        public static bool Overlaps_rect(RectReal a, RectReal b)
        {
            return a.Xmin <= b.Xmax && b.Xmin <= a.Xmax && a.Ymin <= b.Ymax && b.Ymin <= a.Ymax;
        }

        /// <summary>
        /// The common part of the boxes; RectReal.Invalid when they do not overlap.
        /// </summary>
        public static RectReal Intersect_rect(RectReal a, RectReal b)
        {
            return Overlaps_rect(a, b) ? a.IntersectRect(b) : RectReal.Invalid;
        }

        public static bool Disjoint_rect(RectReal a, RectReal b)
        {
            return !Overlaps_rect(a, b);
        }

        #endregion

        /// <summary>
        /// The box around every indexed item; RectReal.Invalid for an empty tree.
        /// </summary>
        public RectReal RootExtent()
        {
            ITrackHeader header = Storage.LoadTrackHeader();
            return header.RootOid == 0 ? RectReal.Invalid : new RectReal(header.Xmin, header.Ymin, header.Xmax, header.Ymax);
        }

        public void Search(RectReal area, List<int> oids)
        {
            Search(area, oids, false);
        }

        /// <summary>
        /// Adds to oids every item whose box overlaps area.
        /// </summary>
        public void Search(RectReal area, List<int> oids, bool useMinDrawLimit)
        {
            int root = Storage.LoadTrackHeader().RootOid;
            if (root != 0)
            {
                Search(root, area, oids, useMinDrawLimit);
            }
        }

        private void Search(int pageOid, RectReal area, List<int> oids, bool useMinDrawLimit)
        {
            RTreePage page = LoadPage(pageOid);
            for (int i = 0; i < page.Count; i++)
            {
                RectReal box = page.Boxes[i];
                if (!Overlaps_rect(box, area))
                {
                    continue;
                }
                if (page.Level > 0)
                {
                    Search(page.Oids[i], area, oids, useMinDrawLimit);
                }
                else if (!useMinDrawLimit || box.Width >= MinDrawLimit || box.Height >= MinDrawLimit)
                {
                    oids.Add(page.Oids[i]);
                }
            }
        }

        /// <summary>
        /// Indexes the item oid under box. When the root splits, a new root above both halves
        /// makes the tree one level deeper.
        /// </summary>
        public void Insert(int oid, RectReal box)
        {
            ITrackHeader header = Storage.LoadTrackHeader();
            if (header.RootOid == 0)
            {
                header.RootOid = Storage.AddRTreePage(new RTreePage());
                header.Depth = 1;
            }
            int sibling = Insert(header.RootOid, oid, box, header.BucketSize);
            if (sibling != 0)
            {
                RTreePage root = new RTreePage();
                root.Level = header.Depth;
                root.Add(Extent(LoadPage(header.RootOid)), header.RootOid);
                root.Add(Extent(LoadPage(sibling)), sibling);
                header.RootOid = Storage.AddRTreePage(root);
                header.Depth++;
            }
            SaveHeader(header);
        }

        /// <summary>
        /// Returns the oid of the new page when this page had to be split, else 0.
        /// </summary>
        private int Insert(int pageOid, int oid, RectReal box, int bucketSize)
        {
            RTreePage page = LoadPage(pageOid);
            if (page.Level == 0)
            {
                page.Add(box, oid);
            }
            else
            {
                int i = ChooseEntry(page, box);
                int sibling = Insert(page.Oids[i], oid, box, bucketSize);
                page.Boxes[i] = Extent(LoadPage(page.Oids[i]));
                if (sibling != 0)
                {
                    page.Add(Extent(LoadPage(sibling)), sibling);
                }
            }
            int split = 0;
            if (page.Count > bucketSize)
            {
                split = Storage.AddRTreePage(Split(page));
            }
            Storage.UpdateRTreePage(pageOid, page);
            return split;
        }

        /// <summary>
        /// Takes the item oid, indexed under a box overlapping box, out of the tree. Pages left
        /// empty are deleted, except the root.
        /// </summary>
        public void Delete(int oid, RectReal box)
        {
            ITrackHeader header = Storage.LoadTrackHeader();
            if (header.RootOid != 0 && Delete(header.RootOid, oid, box))
            {
                SaveHeader(header);
            }
        }

        private bool Delete(int pageOid, int oid, RectReal box)
        {
            RTreePage page = LoadPage(pageOid);
            for (int i = 0; i < page.Count; i++)
            {
                if (!Overlaps_rect(page.Boxes[i], box))
                {
                    continue;
                }
                if (page.Level == 0)
                {
                    if (page.Oids[i] != oid)
                    {
                        continue;
                    }
                    page.RemoveAt(i);
                }
                else
                {
                    int child = page.Oids[i];
                    if (!Delete(child, oid, box))
                    {
                        continue;
                    }
                    RTreePage childPage = LoadPage(child);
                    if (childPage.Count == 0)
                    {
                        Storage.DeleteRTreePage(child);
                        page.RemoveAt(i);
                    }
                    else
                    {
                        page.Boxes[i] = Extent(childPage);
                    }
                }
                Storage.UpdateRTreePage(pageOid, page);
                return true;
            }
            return false;
        }

        private RTreePage LoadPage(int pageOid)
        {
            RTreePage page = new RTreePage();
            Storage.LoadRTreePage(pageOid, page);
            return page;
        }

        /// <summary>
        /// Stores the root's extent in the header with the rest of its changes.
        /// </summary>
        private void SaveHeader(ITrackHeader header)
        {
            RectReal extent = Extent(LoadPage(header.RootOid));
            header.Xmin = extent.Xmin;
            header.Ymin = extent.Ymin;
            header.Xmax = extent.Xmax;
            header.Ymax = extent.Ymax;
            Storage.SaveTrackHeader();
        }

        /// <summary>
        /// RectReal.Invalid for an empty page.
        /// </summary>
        private static RectReal Extent(RTreePage page)
        {
            RectReal extent = RectReal.Invalid;
            foreach (RectReal box in page.Boxes)
            {
                Globals.MinBound(ref extent.Emin, box.Emin);
                Globals.MaxBound(ref extent.Emax, box.Emax);
            }
            return extent;
        }

        /// <summary>
        /// The entry whose box grows least (in area) to take box in; the smaller box on a tie.
        /// </summary>
        private static int ChooseEntry(RTreePage page, RectReal box)
        {
            int best = 0;
            double bestGrowth = double.MaxValue, bestArea = double.MaxValue;
            for (int i = 0; i < page.Count; i++)
            {
                RectReal r = page.Boxes[i];
                double area = r.Width * r.Height;
                double grown = (Math.Max(r.Xmax, box.Xmax) - Math.Min(r.Xmin, box.Xmin)) * (Math.Max(r.Ymax, box.Ymax) - Math.Min(r.Ymin, box.Ymin));
                if (grown - area < bestGrowth || (grown - area == bestGrowth && area < bestArea))
                {
                    best = i;
                    bestGrowth = grown - area;
                    bestArea = area;
                }
            }
            return best;
        }

        /// <summary>
        /// Orders the entries by the centre of their boxes along the time axis, keeps the first
        /// half on page and returns a new page of the same level with the second half.
        /// </summary>
        private static RTreePage Split(RTreePage page)
        {
            List<int> order = new List<int>();
            for (int i = 0; i < page.Count; i++)
            {
                order.Add(i);
            }
            order.Sort((a, b) => (page.Boxes[a].Xmin + page.Boxes[a].Xmax).CompareTo(page.Boxes[b].Xmin + page.Boxes[b].Xmax));
            RTreePage first = new RTreePage(), second = new RTreePage();
            second.Level = page.Level;
            for (int i = 0; i < order.Count; i++)
            {
                (i < order.Count / 2 ? first : second).Add(page.Boxes[order[i]], page.Oids[order[i]]);
            }
            page.Boxes.Clear();
            page.Oids.Clear();
            page.Boxes.AddRange(first.Boxes);
            page.Oids.AddRange(first.Oids);
            return second;
        }
    }
}
