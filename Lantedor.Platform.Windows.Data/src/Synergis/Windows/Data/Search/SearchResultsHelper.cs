/*
 * Static helpers for search result grids. They add or reuse DataTable columns and build the WPF
 * display setup for custom fields. BuildCustomFieldField wraps a custom field and, by its value
 * type, attaches print and display converters plus a DataTemplate built in code with
 * FrameworkElementFactory. Booleans get a 16x16 image, entities get an icon beside a name, files
 * get an image capped at 60x60, and other types get a default converter with no template. Every
 * multi-binding template feeds its converter the same three values in the same order: the target
 * element, the whole data context and the row's ItemArray.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Synergis.Windows.Data.Fields;
using Lantedor.Epsilon.Common.Interfaces.Workspace;


namespace Lantedor.Synergis.Windows.Data.Search
{
    public static class SearchResultsHelper
    {
        /// <summary>
        /// Safe to call repeatedly. An existing column is returned as is, even when its type
        /// differs from the requested one.
        /// </summary>
        public static DataColumn InsertColumn(DataTable dt, string fieldName, Type type)
        {
            return dt.Columns.Contains(fieldName) ? dt.Columns[fieldName] : dt.Columns.Add(fieldName, type);
        }

        /// <summary>
        /// Copies the columns into a new list. The result is a snapshot that later additions to dt
        /// do not change, so callers can add columns while iterating it.
        /// </summary>
        public static IEnumerable<DataColumn> GetColumnsEnumerator(DataTable dt)
        {
            var resultList = new List<DataColumn>();
            foreach (DataColumn column in dt.Columns)
            {
                resultList.Add(column);
            }
            return resultList;
        }

        public static CustomFieldField BuildCustomFieldField(IWorkspace workspace, ICustomField customField, string fieldName)
        {
            // fieldName is not checked here; it is handed to the converters as given.
            if (workspace == null)   throw new ArgumentNullException(nameof(workspace));
            if (customField == null) throw new ArgumentNullException(nameof(customField));

            var cfField = new CustomFieldField(customField, true);

            switch (customField.ValueType)
            {
                case Sentinel.Common.Interfaces.CustomFields.CustomFieldType.Boolean:
                    ApplyBooleanDataTemplate(cfField);
                    break;

                case Sentinel.Common.Interfaces.CustomFields.CustomFieldType.Entity:
                    {
                        // The image and the name each get their own converter instance, and each
                        // is initialized with the workspace before the template binds to it.
                        var imageConverter = new CustomFieldEntityConverter(fieldName, CustomFieldEntityConverter.ConversionType.Image);
                        imageConverter.Initialize(workspace);
                        var nameConverter = new CustomFieldEntityConverter(fieldName, CustomFieldEntityConverter.ConversionType.Name);
                        nameConverter.Initialize(workspace);
                        var dataTemplate = BuildEntityDataTemplateWithMultiValue(imageConverter, nameConverter);
                        cfField.DataTemplate = dataTemplate;
                        // Printing uses the name converter, so printed output shows the entity's
                        // name without its icon.
                        cfField.PrintValueConverter = nameConverter;
                        break;
                    }

                case Sentinel.Common.Interfaces.CustomFields.CustomFieldType.File:
                    {
                        cfField.IsImage = true; // Custom fields of type File are always images, otherwise the custom field list will fill the field will a list of filenames while the preview will be an image
                        // One converter instance serves display, printing and the template.
                        var converter = new CustomFieldImageConverter(workspace, fieldName);
                        cfField.DisplayValueConverter = converter;
                        cfField.PrintValueConverter = converter;
                        // The preview is limited to at most 60x60 while keeping any smaller
                        // natural size.
                        var dataTemplate = BuildImageDataTemplateWithMultiBinding(converter, 60, 60);
                        cfField.DataTemplate = dataTemplate;
                        break;
                    }
                default:
                    {
                        // No DataTemplate is set in this case, so only the converters shape the
                        // displayed and printed text.
                        var converter = new CustomFieldDefaultConverter();
                        cfField.DisplayValueConverter = converter;
                        cfField.PrintValueConverter = converter;
                        break;
                    }
            }

            return cfField;
        }


        // *** This is meant for the Object Picker with entities as a CustomField ***
        // Entities may be a zone (use a image and a name), a workstation (only name) or an other type in the future.
        // Binding is stored in a MultiValueConverter because this converter can accept multiple parameters in input whereas IValueConverter can only accept one.
        public static DataTemplate BuildEntityDataTemplateWithMultiValue(IMultiValueConverter imageConverter, IMultiValueConverter nameConverter)
        {
            // Builds a horizontal StackPanel holding a 16x16 image with a 4-unit margin, followed
            // by a vertically centered text block 16 units high. Each element is fed by its own
            // multi-binding converter.
            var result = new DataTemplate();

            var stackPanelFactory = new FrameworkElementFactory(typeof(StackPanel));
            stackPanelFactory.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);

            // 1st 
            var imageFactory = new FrameworkElementFactory(typeof(System.Windows.Controls.Image));
            imageFactory.SetValue(System.Windows.Controls.Image.HeightProperty, 16.0);
            imageFactory.SetValue(System.Windows.Controls.Image.WidthProperty, 16.0);
            imageFactory.SetValue(System.Windows.Controls.Image.MarginProperty, new Thickness(4));

            // Binding order is the converter's contract. Value 0 is the Image element itself
            // through RelativeSource Self. Value 1 is the data context, because an empty Binding
            // binds to the source itself. Value 2 is Row.ItemArray, which resolves only when the
            // data context exposes a Row, such as a DataRowView.
            var multibindingImage = new MultiBinding { Converter = imageConverter };
            var relativeSourceBinding = new Binding()
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.Self)
            };
            var rowArrayBinding = new Binding()
            {
                Path = new PropertyPath("Row.ItemArray")
            };

            multibindingImage.Bindings.Add(relativeSourceBinding);
            multibindingImage.Bindings.Add(new Binding());
            multibindingImage.Bindings.Add(rowArrayBinding);

            imageFactory.SetBinding(System.Windows.Controls.Image.SourceProperty, multibindingImage);

            stackPanelFactory.AppendChild(imageFactory);

            // 2nd 
            var textFactory = new FrameworkElementFactory(typeof(TextBlock));
            // The name converter receives the same three values in the same order, except that
            // value 0 is the TextBlock.
            var multibindingName = new MultiBinding { Converter = nameConverter };
            var relativeSourceBindingName = new Binding()
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.Self)
            };
            var rowArrayBindingName = new Binding()
            {
                Path = new PropertyPath("Row.ItemArray")
            };
            multibindingName.Bindings.Add(relativeSourceBindingName);
            multibindingName.Bindings.Add(new Binding());
            multibindingName.Bindings.Add(rowArrayBindingName);
            textFactory.SetBinding(TextBlock.TextProperty, multibindingName);
            textFactory.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
            textFactory.SetValue(TextBlock.HeightProperty, 16.0);

            stackPanelFactory.AppendChild(textFactory);
            result.VisualTree = stackPanelFactory;
            return result;
        }

        /// <summary>
        /// Uses the same three-value multi-binding as the entity template on a single Image. Each
        /// size limit is applied only when supplied, so a null leaves that dimension unlimited.
        /// </summary>
        private static DataTemplate BuildImageDataTemplateWithMultiBinding(IMultiValueConverter fieldConverter, double? maxHeight, double? maxWidth)
        {
            var result = new DataTemplate();

            var imageControl = new FrameworkElementFactory(typeof(Image));
            var multibinding = new MultiBinding { Converter = fieldConverter };
            var relativeSourceBinding = new Binding()
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.Self)
            };
            var rowArrayBinding = new Binding()
            {
                Path = new PropertyPath("Row.ItemArray")
            };

            multibinding.Bindings.Add(relativeSourceBinding);
            multibinding.Bindings.Add(new Binding());
            multibinding.Bindings.Add(rowArrayBinding);
            imageControl.SetBinding(Image.SourceProperty, multibinding);


            if (maxHeight.HasValue)
            {
                imageControl.SetValue(Image.MaxHeightProperty, maxHeight.Value);
            }

            if (maxWidth.HasValue)
            {
                imageControl.SetValue(Image.MaxWidthProperty, maxWidth.Value);
            }

            result.VisualTree = imageControl;

            return result;
        }

        /// <summary>
        /// Print text and image are both keyed by the field's Name, which the converters use to
        /// find the column in the row.
        /// </summary>
        private static void ApplyBooleanDataTemplate(Field field)
        {
            if (field == null)
            {
                throw new ArgumentNullException("field");
            }

            field.PrintValueConverter = new BooleanToTextConverter(field.Name);

            var converter = new BooleanToImageConverter(field.Name);
            // The boolean icon is limited to 16x16.
            var dataTemplate = BuildImageDataTemplate(converter, 16, 16);

            field.DataTemplate = dataTemplate;
        }

        private static DataTemplate BuildImageDataTemplate(IValueConverter fieldConverter, double? maxHeight, double? maxWidth)
        {
            var result = new DataTemplate();

            var imageControl = new FrameworkElementFactory(typeof(Image));
            // An empty Binding passes the whole row view to the converter. No ConverterParameter
            // is set, so the converter falls back to the field name it was constructed with.
            Binding singleBinding = new Binding();
            singleBinding.Converter = fieldConverter;
            imageControl.SetBinding(Image.SourceProperty, singleBinding);


            if (maxHeight.HasValue)
            {
                imageControl.SetValue(Image.MaxHeightProperty, maxHeight.Value);
            }

            if (maxWidth.HasValue)
            {
                imageControl.SetValue(Image.MaxWidthProperty, maxWidth.Value);
            }

            result.VisualTree = imageControl;

            return result;
        }
    }   
}
