/*
 * Holds the image field sets for one report and runs bulk operations over them: extracting plate
 * read info for rows, writing fetched images into rows and clearing images from rows. Subclasses
 * pick the concrete field set type through CreateImageSet, which RegisterImageSet calls for each
 * set added. Visibility is read from the report fields on every access, so showing or hiding a
 * column changes which sets ExtractPlateReadInfo consults without re-registering anything.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Lantedor;
using Lantedor.LicensePlateManagement.Common.Images;
using Lantedor.LicensePlateManagement.Interfaces;
using Lantedor.Synergis.Common.Interfaces.Reporting;

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.ImageGroups
{
    public abstract class LprImageSetManager : ILprImageSetManager
    {
        #region Private fields
        private readonly List<ILprImageFieldSet> m_imageSets;
        private readonly IFieldCollection m_reportFields;
        #endregion

        #region Public properties
        public bool HasVisibleFields
        {
            get { return VisibleImageFieldSets.Any(); }
        }

        public IReadOnlyCollection<ILprImageFieldSet> ImageFieldSets
        {
            get { return m_imageSets; }
        }

        public IReadOnlyCollection<ILprImageFieldSet> VisibleImageFieldSets
        {
            get
            {
                // A set counts as visible when any visible field name matches one of its image
                // columns; the plate read column alone does not make it visible.
                var visibleFields = m_reportFields.Where(@field => @field.IsVisible).Select(@field => @field.Name);

                return m_imageSets.Where(group => visibleFields.Any(group.IsColumnIncluded)).ToList();
            }
        }
        #endregion

        #region Constructors/destructor
        protected LprImageSetManager(IFieldCollection reportFields)
        {
            Guard.ArgumentNotNull(reportFields, "reportFields");
            m_reportFields = reportFields;
            m_imageSets = new List<ILprImageFieldSet>();
        }
        #endregion

        // Create the concrete type of group, allow inheriting classes to extend the basic field set.
        protected abstract ILprImageFieldSet CreateImageSet(string plateReadField, string lprImageField,
            string contextImageField, string tireOrOverviewImageField);

        /// <summary>
        /// Only visible sets contribute, so plate reads are gathered only for visible image
        /// columns; a null row gives an empty list instead of an exception.
        /// </summary>
        public ICollection<PlateReadInfo> ExtractPlateReadInfo(DataRow row)
        {
            if (row == null)
            {
                return new List<PlateReadInfo>();
            }

            return VisibleImageFieldSets
                .Select(group => group.GetPlateReadInfo(row))
                .Where(plate => plate != null)
                .ToList();
        }

        public void RegisterImageSet(string plateReadField, string lprImageField, string contextImageField)
        {
            RegisterImageSet(plateReadField, lprImageField, contextImageField, null);
        }

        public void RegisterImageSet(string plateReadField, string lprImageField, string contextImageField, string tireOrOverviewImageField)
        {
            m_imageSets.Add(CreateImageSet(plateReadField, lprImageField, contextImageField, tireOrOverviewImageField));
        }

        /// <inheritdoc />
        public bool SetImages(ICollection<DataRow> dataRows, ICollection<LprImageData> imageData)
        {
            if (dataRows == null || imageData == null)
            {
                return false;
            }

            var modified = false;
            // ToDictionary throws ArgumentException if two entries share an ImageKey, so each key
            // may appear at most once in imageData.
            var imageLookUp = imageData.ToDictionary(s => s.ImageKey);

            foreach (var row in dataRows)
            {
                // Writes go through all registered sets, visible or not, so hidden columns also
                // receive images whose keys match.
                foreach (var group in m_imageSets)
                {
                    var plateReadInfo = group.GetPlateReadInfo(row);
                    if (plateReadInfo == null || !imageLookUp.ContainsKey(plateReadInfo.ImageKey))
                    {
                        continue;
                    }

                    // |= keeps any earlier true, so the result reports whether any cell in any row
                    // changed.
                    modified |= group.SetImages(row, imageLookUp[plateReadInfo.ImageKey]);
                }
            }

            return modified;
        }

        /// <inheritdoc />
        public bool UnloadImages(ICollection<DataRow> dataRowsOutsideOfRange)
        {
            if (dataRowsOutsideOfRange == null)
            {
                return false;
            }

            var unloaded = false;
            foreach (var dataRow in dataRowsOutsideOfRange)
            {
                if (dataRow == null)
                {
                    continue;
                }

                // Every registered set clears its columns, visible or not, so hidden image cells
                // are emptied too.
                foreach (var imageSet in m_imageSets)
                {
                    unloaded |= imageSet.UnloadImages(dataRow);
                }
            }

            return unloaded;
        }
    }
}
