/*
 * Converts an open SolidWorks part or assembly into a StruWalker document. CreateDocument walks
 * the component tree, recursing through sub-assemblies and turning each solid body of every part
 * into a tessellated entity that carries its component transform and colour; Export then saves the
 * result to a .bswx file the user picks. Assemblies are added to the model after their children.
 * Custom properties of documents, configurations and cut-list folders become model attribute
 * definitions plus values on entities or assemblies. CreateDocument must run before any body
 * conversion, because it stores the root document extension in _modelDocExt, which the
 * tessellation code reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AC.Shared.Geometry;
using System.Diagnostics;
using AC.Applications.StruWalker.Controls;
using AC.Shared.StruCad;
using System.Windows.Forms;
using System.Drawing;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace LorviVia.BIMReview.SolidWorks2013Addin
{
  /// <summary>
  /// Class that exports SolidWorks models to StruWalker documents.
  /// </summary>
  /// <remarks></remarks>
  internal sealed class ModelExporter
  {
    #region Fields

    /// <summary>
    /// The SolidWorks model doc extension.
    /// </summary>
    private SolidWorks.Interop.sldworks.ModelDocExtension _modelDocExt = null;

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="ModelExporter"/> class.
    /// </summary>
    /// <remarks></remarks>
    public ModelExporter()
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Creates an instance of a Struwalker document based upon a SolidWorks model.
    /// </summary>
    /// <param name="solidworksModel">The SolidWorks model.</param>
    /// <returns>An instance of <see cref="StruWalkerDocument"/>.</returns>
    /// <remarks></remarks>
    public StruWalkerDocument CreateDocument(SolidWorks.Interop.sldworks.IModelDoc2 solidworksModel)
    {
      // The document is created outside the try so it is returned even when conversion fails; in
      // that case it holds no model, because AddModel is the last step inside the try.
      StruWalkerDocument document = new StruWalkerDocument(0x0D);

      try
      {
        // Each call gets a fresh GUID, so exporting the same SolidWorks file twice gives models
        // with different identifiers.
        StruWalkerModel model = new StruWalkerModel(StruWalkerModel.ModelSource.SolidWorks)
        {
          Identifier = System.Guid.NewGuid().ToString()
        };

        // The rotation taking the Y axis onto the Z axis is stored on the model rather than
        // applied to vertices, so geometry modelled with Y up is presented with Z up.
        model.ModelRotation = Vector3.YAxis.GetRotationTo(Vector3.ZAxis).GetRotationMatrix();
        // Every entity and assembly is added between BeginModelUpdate and EndModelUpdate; an
        // exception skips both EndModelUpdate and AddModel and goes straight to the message box.
        model.BeginModelUpdate();
        model.Name = solidworksModel.GetTitle();

        SolidWorks.Interop.sldworks.ConfigurationManager configurationManager = solidworksModel.ConfigurationManager;
        SolidWorks.Interop.sldworks.Configuration configuration = configurationManager.ActiveConfiguration;
        // The active configuration decides which component tree is walked; its root component is
        // the entry point for both the part and the assembly converter.
        SolidWorks.Interop.sldworks.Component2 component = configuration.GetRootComponent3(false);

        // Must be assigned before either converter runs, because CreateFacetedFromIFace2TessTris
        // calls GetPersistReference3 on this extension for every body.
        _modelDocExt = component.GetModelDoc2().Extension;

        // A document that is neither a part nor an assembly matches no branch and produces a model
        // with no entities or assemblies.
        if (solidworksModel is SolidWorks.Interop.sldworks.IPartDoc)
        {
          // Parts
          this.CreateEntityFromPartBrokenDown(
            component, ref model, null, Matrix4.Identity);
        }
        else if (solidworksModel is SolidWorks.Interop.sldworks.IAssemblyDoc)
        {
          // Assemblies
          this.CreateAssemblyFromAssemblyBrokenDown(component, ref model, null, Matrix4.Identity);
        }

        model.EndModelUpdate();
        document.AddModel(model);
      }
      catch (Exception ex)
      {
        // Failures are reported only by showing the exception message; the caller still gets the
        // document back.
        MessageBox.Show(ex.Message);
      }

      return document;
    }

    /// <summary>
    /// Creates an assembly within an BIMReview model using SolidWorks information.
    /// </summary>
    /// <param name="modelComponent">The SolidWorks model component.</param>
    /// <param name="model">An StruWalker model.</param>
    /// <param name="parentAssembly">The top-level StruWalker assembly.</param>
    /// <param name="identity">An identity matrix.</param>
    /// <remarks>
    /// This function is called recursively for each component in
    /// an SolidWorks assembly.
    /// </remarks>
    private void CreateAssemblyFromAssemblyBrokenDown(SolidWorks.Interop.sldworks.IComponent2 modelComponent, ref StruWalkerModel model, Assembly parentAssembly, Matrix4 identity)
    {
      // One Assembly is created per SolidWorks assembly component; its children are converted
      // first with this assembly as their parent, and it is registered with the model only at the
      // end, so nested assemblies reach AddAssembly before their parents.
      Assembly assembly = new Assembly(model);
      object[] childComponents = modelComponent.GetChildren();

      foreach (SolidWorks.Interop.sldworks.IComponent2 component in childComponents)
      {
        SolidWorks.Interop.sldworks.MathTransform mathTransform = component.Transform2;
        // ArrayData holds 16 values: indices 0–8 form the rotation matrix, 9–11 the translation
        // and 12 the uniform scale; the remaining entries are not read here.
        double[] transformArray = mathTransform.ArrayData;

        Matrix4 transform = Matrix4.Identity;
        double[] rotationValues = new double[9];
        Array.Copy(transformArray, 0, rotationValues, 0, 9);
        transform.Matrix3 = new Matrix3(rotationValues);

        double[] translationValues = new double[3];
        Array.Copy(transformArray, 9, translationValues, 0, 3);
        // Translation is multiplied by 1000 so it matches the vertex coordinates, which the
        // tessellation methods also scale by 1000; for example, an offset of 0.25 becomes 250.
        transform.Translation = new Vector3(translationValues) * 1000;

        //Only performs a uniform scale
        transform *= Matrix4.ScaleMatrix(transformArray[12]);

        // The child's document type picks the branch: a part becomes entities under this assembly,
        // and an assembly recurses. A child whose model doc is null or of another type matches
        // neither branch and is skipped.
        SolidWorks.Interop.sldworks.ModelDoc2 solidworksModel = component.GetModelDoc2();
        if (solidworksModel is SolidWorks.Interop.sldworks.IPartDoc)
        {
          CreateEntityFromPartBrokenDown(component, ref model, assembly, transform);
        }
        else if (solidworksModel is SolidWorks.Interop.sldworks.IAssemblyDoc)
        {
          CreateAssemblyFromAssemblyBrokenDown(component, ref model, assembly, transform);
        }
      }

      // On the root call parentAssembly is null, so the top assembly keeps no parent.
      if (parentAssembly != null)
      {
        assembly.ParentAssembly = parentAssembly;
      }

      // Because the children run first, a property name already seen on a child part fixes the
      // attribute type before this assembly's own properties are read, since
      // AddAttributeDefinition keeps the first definition.
      this.SetAttributesOnAssembly(modelComponent.GetModelDoc2(), model, assembly);
      model.AddAssembly(assembly);
    }

    /// <summary>
    /// Creates an entity within an BIMReview model using SolidWorks information.
    /// </summary>
    /// <param name="modelComponent">The SolidWorks model component.</param>
    /// <param name="model">An StruWalker model.</param>
    /// <param name="parentAssembly">The top-level StruWalker assembly.</param>
    /// <param name="transform">A transform matrix.</param>
    /// <remarks>
    /// This function is called recursively for each component in
    /// an SolidWorks assembly.
    /// </remarks>
    private void CreateEntityFromPartBrokenDown(SolidWorks.Interop.sldworks.IComponent2 modelComponent, ref StruWalkerModel model, Assembly parentAssembly, Matrix4 transform)
    {
      // Try and get colour information
      Color color = Color.White;
      // Colour is taken from the first render material when one exists, otherwise from the
      // material property values; if neither yields anything the entity stays white.
      object[] renderMaterials = modelComponent.GetRenderMaterials();

      if (renderMaterials != null && renderMaterials.Length != 0)
      {
        // Try to find the render material; anyway, we are only going to get the diffuse color
        RenderMaterial renderMaterial = renderMaterials.First() as RenderMaterial;

        if (renderMaterial != null)
        {
          // The packed integer is read by Color.FromArgb and then red and blue are swapped. For
          // example, PrimaryColor 0x0000FF first gives R=0, B=255; after the swap it becomes
          // R=255, B=0, which is red. Alpha comes from the integer's top byte and passes through
          // unchanged.
          color = Color.FromArgb(renderMaterial.PrimaryColor);
          byte blue = color.R;
          color = Color.FromArgb(color.A, color.B, color.G, blue);
        }
      }
      else
      {
        // Fallback to material; I don't exactly know what the index value represents,
        // so I've just used 1; I'm not entirely sure that this is the right thing to do
        double[] materialProperties = modelComponent.GetMaterialPropertyValues2(1, null);
        // Each channel value of -1 maps to 255; any other value is a fraction scaled by 255 and
        // truncated. Index 7 is used as transparency, so alpha = 255·(1 − t). For example, t =
        // 0.25 gives alpha 191, and red 0.5 gives 127.
        if (materialProperties != null)
        {
          Byte alpha = materialProperties[7] == -1 ? (Byte)255 : (Byte)(255 * (1 - materialProperties[7]));
          Byte red = materialProperties[0] == -1 ? (Byte)255 : (Byte)(255 * (materialProperties[0]));
          Byte green = materialProperties[1] == -1 ? (Byte)255 : (Byte)(255 * (materialProperties[1]));
          Byte blue = materialProperties[2] == -1 ? (Byte)255 : (Byte)(255 * (materialProperties[2]));

          color = Color.FromArgb(alpha, red, green, blue);
        }
      }

      SolidWorks.Interop.sldworks.ModelDoc2 solidworksModel = modelComponent.GetModelDoc2();
      // The top-level features are walked in tree order, and for each one its sub-features are
      // walked too; bodies are found both in solid-body folders and in cut-list sub-folders.
      SolidWorks.Interop.sldworks.Feature feature = solidworksModel.FirstFeature();
      SolidWorks.Interop.sldworks.Feature secondFeature = null;
      SolidWorks.Interop.sldworks.BodyFolder bodyFolder = null;
      SolidWorks.Interop.sldworks.BodyFolder cutListBodyFolder = null;

      // All bodies of this part become entities of this one Assembly, which is later linked to
      // parentAssembly.
      Assembly assembly = new Assembly(model);

      while (feature != null)
      {
        Debug.Print("Feature name: " + feature.Name);
        Debug.Print("Feature type: " + feature.GetTypeName());

        // The first sub-feature is fetched before the type test so that the sub-features of every
        // feature are scanned, not only those of body folders.
        secondFeature = feature.GetFirstSubFeature();

        // The feature type is matched by exact string comparison with the type name.
        if (feature.GetTypeName2() == "SolidBodyFolder")
        {
          bodyFolder = feature.GetSpecificFeature2();
          if (bodyFolder != null)
          {
            object[] bodies = bodyFolder.GetBodies();
            if (bodies != null)
            {
              // Each body gets its own faceted solid, Body and Entity. All of them share the
              // part's component transform and colour, and each entity is added to both the
              // assembly and the model.
              foreach (SolidWorks.Interop.sldworks.IBody2 solidworksBody in bodies.Cast<SolidWorks.Interop.sldworks.IBody2>().ToArray())
              {
                string materialName = solidworksBody.GetMaterialIdName2();

                AC.Shared.Geometry.SolidModel.FacetedSolid facetedSolid = this.CreateFacetedFromIFace2TessTris(new SolidWorks.Interop.sldworks.IBody2[] { solidworksBody });
                AC.Applications.StruWalker.Controls.Body bimReviewBody = new AC.Applications.StruWalker.Controls.Body(model, facetedSolid);

                AC.Applications.StruWalker.Controls.Entity bimReviewEntity = new AC.Applications.StruWalker.Controls.Entity(model, bimReviewBody, transform, color);
                assembly.AddEntity(bimReviewEntity);
                model.AddEntity(bimReviewEntity);
              }
            }
          }
        }

        while (secondFeature != null)
        {
          if (secondFeature.GetTypeName2() == "CutListFolder")
          {
            cutListBodyFolder = secondFeature.GetSpecificFeature2();
          }

          // This branch runs only while the current sub-feature is a cut-list folder, because the
          // folder reference is reset to null at the end of the block.
          if (cutListBodyFolder != null)
          {
            SolidWorks.Interop.sldworks.CustomPropertyManager propertyManager = secondFeature.CustomPropertyManager;
            dynamic propertyNames;
            string value;
            string resolvedValue;

            // The folder's custom properties are collected once. Names not yet defined in the
            // model are added as string attributes, and every body in the folder then receives all
            // of these values.
            Dictionary<string, string> propertyValues = new Dictionary<string, string>();

            if (propertyManager != null)
            {
              propertyNames = propertyManager.GetNames();

              if (propertyNames != null && propertyNames.Length > 0)
              {
                foreach (string propertyName in propertyNames)
                {
                  // Only the resolved value, the text after SolidWorks evaluates any expression,
                  // is stored.
                  propertyManager.Get2(propertyName, out value, out resolvedValue);

                  // Cut-list properties are always defined as string; if the name was already
                  // defined with another type, that earlier definition stays.
                  if (model.GetAttributeDefinition(propertyName) == null)
                  {
                    model.AddAttributeDefinition(propertyName, typeof(string));
                  }

                  propertyValues.Add(propertyName, resolvedValue);
                }
              }

            }



            object[] bodies = cutListBodyFolder.GetBodies();
            if (bodies != null)
            {
              foreach (SolidWorks.Interop.sldworks.IBody2 solidworksBody in bodies.Cast<SolidWorks.Interop.sldworks.IBody2>().ToArray())
              {
                string materialName = solidworksBody.GetMaterialIdName2();

                byte[] bodyPersistanceID = _modelDocExt.GetPersistReference3(solidworksBody);

                AC.Shared.Geometry.SolidModel.FacetedSolid facetedSolid = this.CreateFacetedFromIFace2TessTris(new SolidWorks.Interop.sldworks.IBody2[] { solidworksBody });
                AC.Applications.StruWalker.Controls.Body bimReviewBody = new AC.Applications.StruWalker.Controls.Body(model, facetedSolid);

                AC.Applications.StruWalker.Controls.Entity bimReviewEntity = new AC.Applications.StruWalker.Controls.Entity(model, bimReviewBody, transform, color);

                // Every collected property is copied onto this entity as a string attribute.
                foreach (var property in propertyValues)
                {
                  bimReviewEntity.SetAttribute<string>(property.Key, property.Value);
                }

                assembly.AddEntity(bimReviewEntity);
                model.AddEntity(bimReviewEntity);
              }
            }

            // Cleared so that the next sub-feature is treated as a cut list only if it is one
            // itself.
            cutListBodyFolder = null;
          }

          secondFeature = secondFeature.GetNextSubFeature();
        }

        // Moving on at the end of the loop ensures every feature's sub-features were scanned
        // before the next top-level feature.
        feature = feature.GetNextFeature();
      }

      if (parentAssembly != null)
      {
        assembly.ParentAssembly = parentAssembly;
      }

      // Part properties are attached to the part's Assembly, not to its entities, and the assembly
      // is registered only after all its entities were added.
      this.SetAttributesOnAssembly(modelComponent.GetModelDoc2(), model, assembly);
      model.AddAssembly(assembly);
    }

    /// <summary>
    /// Exports the specified SolidWorks model.
    /// </summary>
    /// <param name="solidworksModel">The SolidWorks model.</param>
    /// <remarks></remarks>
    public void Export(SolidWorks.Interop.sldworks.IModelDoc2 solidworksModel)
    {
      // The document is built before the dialog opens, so conversion and any error message happen
      // even if the user then cancels.
      StruWalkerDocument bimReviewDocument = this.CreateDocument(solidworksModel);

      using (SaveFileDialog dialog = new SaveFileDialog())
      {
        // The filter offers only the .bswx extension, labelled with the shared StruWalker file
        // caption.
        dialog.Filter = StruCadSystemStrings.StruWalkerFileCaption + " (*.bswx)|*.bswx";
        if (dialog.ShowDialog() == DialogResult.OK)
        {
          // The file is written only when the user confirms with OK, always in binary format.
          bimReviewDocument.SerializeToFile(dialog.FileName, AC.Applications.StruWalker.Controls.StruWalkerDocument.FileFormat.Binary, new AdditionalSerialisedData());
        }
      }
    }

    /// <summary>
    /// Sets the attributes on entity.
    /// </summary>
    /// <param name="solidworksModel">The solid works model.</param>
    /// <param name="model">The model.</param>
    /// <param name="entity">The entity.</param>
    /// <remarks></remarks>
    private void SetAttributesOnEntity(SolidWorks.Interop.sldworks.IModelDoc2 solidworksModel, StruWalkerModel model, AC.Applications.StruWalker.Controls.Entity entity)
    {
      // The property manager obtained with an empty configuration name holds the document-level
      // properties; the active configuration's manager is read second.
      SolidWorks.Interop.sldworks.CustomPropertyManager modelPropMgr = solidworksModel.Extension[string.Empty];
      // Count bounds the loop and indexes the array from GetNames, so both must describe the same
      // property set.
      int iCountModelProp = modelPropMgr.Count;
      object[] modelPropnames = modelPropMgr.GetNames();

      SolidWorks.Interop.sldworks.IConfiguration resolvedConfiguration = solidworksModel.GetActiveConfiguration();
      SolidWorks.Interop.sldworks.CustomPropertyManager configPropMgr = resolvedConfiguration.CustomPropertyManager;
      int iCountConfigProp = configPropMgr.Count;
      object[] propnames = configPropMgr.GetNames();

      string value = null;
      string resolvedValue = null;

      // Get model information - always added at model level
      for (int i = 0; i < iCountModelProp; i++)
      {
        string propName = modelPropnames[i].ToString();

        // Only the resolved value is used. The attribute definition is added first so the model
        // knows the type, and QTE is always stored as text.
        modelPropMgr.Get4(propName, false, out value, out resolvedValue);
        SolidWorks.Interop.swconst.swCustomInfoType_e dataType = (SolidWorks.Interop.swconst.swCustomInfoType_e)modelPropMgr.GetType2(propName);

        // If the property name is already defined, AddAttributeDefinition leaves the existing type
        // in place, and the value is converted according to this property's own SolidWorks type.
        this.AddAttributeDefinition(model, propName, dataType);
        if (propName == "QTE")
        {
          entity.SetAttribute<string>(propName, resolvedValue);
        }
        else
          entity.SetAttribute<object>(propName, this.CastRetrievedValue(dataType, resolvedValue));
      }

      // Get part information
      for (int i = 0; i < iCountConfigProp; i++)
      {
        // Configuration properties are set after the document-level ones, so a name present in
        // both is set a second time with the configuration's value.
        string propName = propnames[i].ToString();

        configPropMgr.Get4(propName, false, out value, out resolvedValue);
        SolidWorks.Interop.swconst.swCustomInfoType_e dataType = (SolidWorks.Interop.swconst.swCustomInfoType_e)configPropMgr.GetType2(propName);

        this.AddAttributeDefinition(model, propName, dataType);
        if (propName == "QTE")
        {
          entity.SetAttribute<string>(propName, resolvedValue);
        }
        else
          entity.SetAttribute<object>(propName, this.CastRetrievedValue(dataType, resolvedValue));
      }
    }

    /// <summary>
    /// Sets the attributes on assembly.
    /// </summary>
    /// <param name="solidworksModel">The solid works model.</param>
    /// <param name="model">The model.</param>
    /// <param name="assembly">The assembly.</param>
    /// <remarks></remarks>
    private void SetAttributesOnAssembly(SolidWorks.Interop.sldworks.IModelDoc2 solidworksModel, StruWalkerModel model, Assembly assembly)
    {

      // Follows the same steps as the entity version, but the values land on the assembly:
      // document-level properties first, then those of the active configuration.
      SolidWorks.Interop.sldworks.CustomPropertyManager modelPropMgr = solidworksModel.Extension[string.Empty];
      int iCountModelProp = modelPropMgr.Count;
      object[] modelPropnames = modelPropMgr.GetNames();

      SolidWorks.Interop.sldworks.IConfiguration resolvedConfiguration = solidworksModel.GetActiveConfiguration();
      SolidWorks.Interop.sldworks.CustomPropertyManager configPropMgr = resolvedConfiguration.CustomPropertyManager;
      int iCountConfigProp = configPropMgr.Count;
      object[] propnames = configPropMgr.GetNames();

      string value = null;
      string resolvedValue = null;

      // Get model information - always added at model level
      for (int i = 0; i < iCountModelProp; i++)
      {
        string propName = modelPropnames[i].ToString();

        // The resolved value is what gets converted. QTE is kept as a string so it matches the
        // string definition AddAttributeDefinition forces for that name.
        modelPropMgr.Get4(propName, false, out value, out resolvedValue);
        SolidWorks.Interop.swconst.swCustomInfoType_e dataType =
          (SolidWorks.Interop.swconst.swCustomInfoType_e)modelPropMgr.GetType2(propName);

        this.AddAttributeDefinition(model, propName, dataType);
        if (propName == "QTE")
        {
          assembly.SetAttribute<string>(propName, resolvedValue);
        }
        else
          assembly.SetAttribute<object>(propName, this.CastRetrievedValue(dataType, resolvedValue));
      }

      // Get part information
      for (int i = 0; i < iCountConfigProp; i++)
      {
        string propName = propnames[i].ToString();

        // Configuration properties come second, so for a shared name the configuration value is
        // the last one set on the assembly.
        configPropMgr.Get4(propName, false, out value, out resolvedValue);
        SolidWorks.Interop.swconst.swCustomInfoType_e dataType =
          (SolidWorks.Interop.swconst.swCustomInfoType_e)configPropMgr.GetType2(propName);

        this.AddAttributeDefinition(model, propName, dataType);
        if (propName == "QTE")
        {
          assembly.SetAttribute<string>(propName, resolvedValue);
        }
        else
          assembly.SetAttribute<object>(propName, this.CastRetrievedValue(dataType, resolvedValue));
      }
    }

    /// <summary>
    /// Add the attribute to the model.
    /// </summary>
    /// <param name="model">The model being exported.</param>
    /// <param name="name">The name.</param>
    /// <param name="dataType">The data type.</param>
    /// <remarks></remarks>
    private void AddAttributeDefinition(StruWalkerModel model, string name, SolidWorks.Interop.swconst.swCustomInfoType_e dataType)
    {
      // Nothing is defined for a null model or an empty name.
      if (model == null || string.IsNullOrEmpty(name))
        return;

      AttributeDefinition attributeDefinition;
      // The first definition of a name wins. For example, if "Weight" is first seen as a double it
      // is defined as Single, and a later text-typed "Weight" does not change it.
      if ((attributeDefinition = model.GetAttributeDefinition(name)) != null)
      {
        return;
      }

      Type type = null;

      // Get around QTY conflict
      if (name == "QTE")
      {
        type = typeof(string);
      }
      else
      {
        //http://help.solidworks.com/2014/English/api/swconst/SolidWorks.Interop.swconst~SolidWorks.Interop.swconst.swCustomInfoType_e.html
        switch (dataType)
        {
          // The mapping is Date to DateTime, Double to Single, Number to Int32 and YesOrNo to
          // bool; text, unknown and any other type map to string. These types must match what
          // CastRetrievedValue returns for the same SolidWorks type.
          case SolidWorks.Interop.swconst.swCustomInfoType_e.swCustomInfoDate:
            type = typeof(System.DateTime);
            break;
          case SolidWorks.Interop.swconst.swCustomInfoType_e.swCustomInfoDouble:
            type = typeof(Single);
            break;
          case SolidWorks.Interop.swconst.swCustomInfoType_e.swCustomInfoNumber:
            type = typeof(System.Int32);
            break;
          case SolidWorks.Interop.swconst.swCustomInfoType_e.swCustomInfoYesOrNo:
            type = typeof(bool);
            break;
          case SolidWorks.Interop.swconst.swCustomInfoType_e.swCustomInfoUnknown:
          case SolidWorks.Interop.swconst.swCustomInfoType_e.swCustomInfoText:
          default:
            type = typeof(string);
            break;
        }
      }

      model.AddAttributeDefinition(name, type);
    }

    /// <summary>
    /// Casts the retrieved value.
    /// </summary>
    /// <param name="dataType">Type of the data.</param>
    /// <param name="value">The value.</param>
    /// <returns>An object that represents the data type.</returns>
    /// <remarks></remarks>
    private object CastRetrievedValue(SolidWorks.Interop.swconst.swCustomInfoType_e dataType, string value)
    {
      switch (dataType)
      {
        case SolidWorks.Interop.swconst.swCustomInfoType_e.swCustomInfoDate:
          DateTime dateTime;
          // TryParse uses the current culture; on failure dateTime keeps its default,
          // DateTime.MinValue, which is returned instead of throwing.
          System.DateTime.TryParse(value, out dateTime);
          return dateTime;
        case SolidWorks.Interop.swconst.swCustomInfoType_e.swCustomInfoDouble:
          // Double.Parse uses the current culture and throws on empty, null or non-numeric text;
          // the result is narrowed to Single, so "2.5" becomes 2.5f.
          return (Single)System.Double.Parse(value);
        case SolidWorks.Interop.swconst.swCustomInfoType_e.swCustomInfoNumber:
          int iResult;
          // Integer text is parsed directly; other text is parsed as a double and truncated toward
          // zero, so "12.7" gives 12 and "-3.9" gives -3.
          if (int.TryParse(value, out iResult))
          {
            return iResult;
          }
          else
            return (int)System.Double.Parse(value);
        case SolidWorks.Interop.swconst.swCustomInfoType_e.swCustomInfoYesOrNo:
          // Only the exact, case-sensitive text "Yes" gives true; "yes", "Y" and empty text all
          // give false.
          return value == "Yes" ? true : false;
        case SolidWorks.Interop.swconst.swCustomInfoType_e.swCustomInfoUnknown:
        case SolidWorks.Interop.swconst.swCustomInfoType_e.swCustomInfoText:
        default:
          // Text and unknown types return the resolved string unchanged, including null.
          return value;
      }
    }

    /// <summary>
    /// Creates the BCIT surface from SolidWorks surface.
    /// </summary>
    /// <param name="solidworksSurface">The SolidWorks surface.</param>
    /// <returns>An instance of <see cref="Surface"/>.</returns>
    /// <remarks></remarks>
    private AC.Shared.Geometry.SolidModel.Surface CreateSurfaceFromISurface(SolidWorks.Interop.sldworks.ISurface solidworksSurface)
    {
      // Only plane, cylinder and cone surfaces are converted; any other type returns null, which
      // makes CreateBRepFromIBody2 drop that face and then return null for the whole body.
      switch ((SolidWorks.Interop.swconst.swSurfaceTypes_e)solidworksSurface.Identity())
      {
        case swSurfaceTypes_e.PLANE_TYPE:
          // Indices 0–2 give the root point and 3–5 the normal; the Plane constructor takes the
          // normal first.
          double[] planeParameters = solidworksSurface.PlaneParams as double[];
          Vector3 planeOrigin = new Vector3(planeParameters[0], planeParameters[1], planeParameters[2]);
          Vector3 planeNormal = new Vector3(planeParameters[3], planeParameters[4], planeParameters[5]);

          AC.Shared.Geometry.SolidModel.Plane plane = new AC.Shared.Geometry.SolidModel.Plane(planeNormal, planeOrigin);

          return plane;
        case swSurfaceTypes_e.CYLINDER_TYPE:
          // A cylinder is passed to the Cone constructor with origin 0–2, axis 3–5, radius 6 and a
          // fixed final argument of 90.
          double[] cylinderParameters = solidworksSurface.CylinderParams as double[];
          Vector3 cylinderOrigin = new Vector3(cylinderParameters[0], cylinderParameters[1], cylinderParameters[2]);
          Vector3 cylinderNormal = new Vector3(cylinderParameters[3], cylinderParameters[4], cylinderParameters[5]);

          AC.Shared.Geometry.SolidModel.Cone cone = new AC.Shared.Geometry.SolidModel.Cone(
              cylinderOrigin,
              cylinderNormal,
              cylinderParameters[6],
              90);

          return cone;
        case swSurfaceTypes_e.CONE_TYPE:
          // Cone parameters 0–7 are passed straight through: origin, axis and the two values at
          // indices 6 and 7.
          double[] coneParameters = solidworksSurface.ConeParams as double[];
          Vector3 coneOrigin = new Vector3(coneParameters[0], coneParameters[1], coneParameters[2]);
          Vector3 coneNormal = new Vector3(coneParameters[3], coneParameters[4], coneParameters[5]);

          AC.Shared.Geometry.SolidModel.Cone coneCone = new AC.Shared.Geometry.SolidModel.Cone(
              coneOrigin,
              coneNormal,
              coneParameters[6],
              coneParameters[7]);

          return coneCone;
        default:
          return null;
      }
    }

    /// <summary>
    /// Creates the BCIT edge from SolidWorks edge.
    /// </summary>
    /// <param name="solidworksEdge">The SolidWorks edge.</param>
    /// <param name="vertexMap">The vertex map.</param>
    /// <returns>An instance of <see cref="Edge"/>.</returns>
    /// <remarks></remarks>
    private AC.Shared.Geometry.SolidModel.Edge CreateEdgeFromIEdge(SolidWorks.Interop.sldworks.IEdge solidworksEdge, ref Dictionary<Vector3, AC.Shared.Geometry.SolidModel.Vertex> vertexMap)
    {
      AC.Shared.Geometry.SolidModel.Curve curve = null;

      // The curve type decides the geometry: ellipse and circle become curve objects, a line keeps
      // a null curve, and anything else ends the method with null.
      SolidWorks.Interop.sldworks.ICurve solidworksCurve = solidworksEdge.GetCurve();
      switch ((SolidWorks.Interop.swconst.swCurveTypes_e)solidworksCurve.Identity())
      {
        case swCurveTypes_e.ELLIPSE_TYPE:
          // Indices 3 and 7 are passed to the Ellipse constructor along with the centre (0–2), the
          // major-axis direction (4–6) and the normal (8–10).
          double[] ellipseParameters = solidworksCurve.GetEllipseParams() as double[];

          Vector3 ellipseOrigin = new Vector3(ellipseParameters[0], ellipseParameters[1], ellipseParameters[2]);
          Vector3 ellipseMajorAxisDirection = new Vector3(ellipseParameters[4], ellipseParameters[5], ellipseParameters[6]);
          Vector3 ellipseNormal = new Vector3(ellipseParameters[8], ellipseParameters[9], ellipseParameters[10]);

          curve = new AC.Shared.Geometry.SolidModel.Ellipse(
              ellipseOrigin,
              ellipseMajorAxisDirection,
              ellipseParameters[3],
              ellipseNormal,
              ellipseParameters[7]);
          break;
        case swCurveTypes_e.CIRCLE_TYPE:
          double[] arcParameters = solidworksCurve.CircleParams as double[];

          Vector3 arcOrigin = new Vector3(arcParameters[0], arcParameters[1], arcParameters[2]);
          Vector3 arcAxis = new Vector3(arcParameters[3], arcParameters[4], arcParameters[5]);

          // The circle is built from its centre (0–2), axis (3–5) and radius (6).
          curve = new AC.Shared.Geometry.SolidModel.Arc(arcOrigin, arcAxis, arcParameters[6]);
          break;
        case swCurveTypes_e.LINE_TYPE:
          // A straight edge is defined only by its two end vertices, so its curve stays null.
          curve = null;
          break;
        default:
          // For an unsupported curve no edge is created; the caller then leaves this coedge out of
          // its loop.
          return null;
      }

      Vector3 start = Vector3.Zero;
      Vector3 end = Vector3.Zero;

      // A closed curve has no start or end vertex, so a seam point on the curve is made up and
      // used as both ends. For a circle with centre (0,0,0), normal Z and radius 2, this is a
      // point 2 units from the centre in the circle's plane; for an ellipse it is the end of the
      // major axis.
      if (solidworksEdge.GetStartVertex() == null && solidworksEdge.GetEndVertex() == null)
      {
        // Closed curves have no vertices
        if (curve is AC.Shared.Geometry.SolidModel.Arc)
        {
          AC.Shared.Geometry.SolidModel.Arc arc = curve as AC.Shared.Geometry.SolidModel.Arc;

          Vector3 normal = arc.Normal.GetAnyPerpendicular();
          start = arc.Centre + normal * arc.Radius;
          end = start;
        }
        else if (curve is AC.Shared.Geometry.SolidModel.Ellipse)
        {
          AC.Shared.Geometry.SolidModel.Ellipse ellipse = curve as AC.Shared.Geometry.SolidModel.Ellipse;

          start = ellipse.Centre + ellipse.MajorAxisDirection * ellipse.MajorAxisRadius;
          end = start;
        }
      }
      else
      {
        // Otherwise each vertex's GetPoint array supplies x, y and z for the edge ends.
        start = new Vector3(((SolidWorks.Interop.sldworks.IVertex)solidworksEdge.GetStartVertex()).GetPoint() as double[]);
        end = new Vector3(((SolidWorks.Interop.sldworks.IVertex)solidworksEdge.GetEndVertex()).GetPoint() as double[]);
      }

      AC.Shared.Geometry.SolidModel.Vertex startVertex;
      // Endpoints are shared through vertexMap, so edges meeting at one point reference a single
      // Vertex. Keys are compared with the 0.001 comparer while coordinates are still unscaled,
      // because the ×1000 scale is applied only to the finished solid.
      if (vertexMap.ContainsKey(start))
      {
        startVertex = vertexMap[start];
      }
      else
      {
        startVertex = new AC.Shared.Geometry.SolidModel.Vertex(new Vector3(start));
        vertexMap.Add(start, startVertex);
      }

      AC.Shared.Geometry.SolidModel.Vertex endVertex;
      if (vertexMap.ContainsKey(end))
      {
        endVertex = vertexMap[end];
      }
      else
      {
        endVertex = new AC.Shared.Geometry.SolidModel.Vertex(new Vector3(end));
        vertexMap.Add(end, endVertex);
      }

      return new AC.Shared.Geometry.SolidModel.Edge(startVertex, endVertex, curve);
    }

    private AC.Shared.Geometry.SolidModel.BrepSolid CreateBRepFromIBody2(SolidWorks.Interop.sldworks.IBody2 solidworksBody)
    {
      // edgeMap lets faces that share a SolidWorks edge reuse one Edge; vertexMap merges
      // coincident endpoints across all edges of the body.
      Dictionary<SolidWorks.Interop.sldworks.IEdge, AC.Shared.Geometry.SolidModel.Edge> edgeMap = new Dictionary<SolidWorks.Interop.sldworks.IEdge, AC.Shared.Geometry.SolidModel.Edge>();
      Dictionary<Vector3, AC.Shared.Geometry.SolidModel.Vertex> vertexMap = new Dictionary<Vector3, AC.Shared.Geometry.SolidModel.Vertex>(new Vector3Comparer(0.001));
      List<AC.Shared.Geometry.SolidModel.Edge> edgeList = new List<AC.Shared.Geometry.SolidModel.Edge>();
      List<AC.Shared.Geometry.SolidModel.Face> faceList = new List<AC.Shared.Geometry.SolidModel.Face>();

      object[] faces = solidworksBody.GetFaces();

      foreach (SolidWorks.Interop.sldworks.IFace2 face in faces)
      {
        //Structure
        //Body has faces, each faces has an area of a surface, etc...

        //Faces have loops, of coedges, that wrap an area of a larger surface.

        //Body, Face, Loop, Coedge, Surface, Curve


        List<AC.Shared.Geometry.SolidModel.Loop> loopList = new List<AC.Shared.Geometry.SolidModel.Loop>();
        SolidWorks.Interop.sldworks.EnumLoops2 loops = face.EnumLoops();
        int loopCount = 0;
        SolidWorks.Interop.sldworks.Loop2 loop = null;
        // Next fetches one loop per call and reports how many it returned in loopCount; a count of
        // 0 ends the walk over this face's loops.
        loops.Next(1, out loop, ref loopCount);

        while (loopCount > 0)
        {
          List<AC.Shared.Geometry.SolidModel.Coedge> coedgeList = new List<AC.Shared.Geometry.SolidModel.Coedge>();
          object[] coedges = loop.GetCoEdges();
          foreach (object o in coedges)
          {
            AC.Shared.Geometry.SolidModel.Edge bcitEdge = null;
            SolidWorks.Interop.sldworks.CoEdge coedge = (SolidWorks.Interop.sldworks.CoEdge)o;
            SolidWorks.Interop.sldworks.IEdge solidworksEdge = coedge.GetEdge();
            if (edgeMap.ContainsKey(solidworksEdge))
            {
              bcitEdge = edgeMap[solidworksEdge];
            }
            else
            {
              bcitEdge = this.CreateEdgeFromIEdge(solidworksEdge, ref vertexMap);

              // Only converted edges are cached, so an unsupported edge is tried again each time
              // it appears and is never added to a loop.
              if (bcitEdge != null)
              {
                edgeMap.Add(solidworksEdge, bcitEdge);
              }
            }

            // A coedge is Positive only when both its own sense and the edge-in-face sense are
            // true; any false gives Negative.
            bool faceInEdgeDirection = solidworksEdge.EdgeInFaceSense(face);
            if (bcitEdge != null)
            {
              coedgeList.Add(new AC.Shared.Geometry.SolidModel.Coedge(null, bcitEdge, coedge.GetSense() && faceInEdgeDirection ? AC.Shared.Geometry.SolidModel.Coedge.Direction.Positive : AC.Shared.Geometry.SolidModel.Coedge.Direction.Negative));
            }
          }

          if (coedgeList.Count > 0)
          {
            // The outer loop is inserted at the front so the first loop of each face is always its
            // boundary; inner loops follow in enumeration order.
            if (loop.IsOuter())
            {
              loopList.Insert(0, new AC.Shared.Geometry.SolidModel.Loop(coedgeList.ToArray()));
            }
            else
            {
              loopList.Add(new AC.Shared.Geometry.SolidModel.Loop(coedgeList.ToArray()));
            }
          }
          loops.Next(1, out loop, ref loopCount);
        }

        SolidWorks.Interop.sldworks.ISurface solidworksSurface = face.GetSurface();
        AC.Shared.Geometry.SolidModel.Surface bcitSurface = this.CreateSurfaceFromISurface(solidworksSurface);

        // A face is kept only when its surface type is supported and it has at least one non-empty
        // loop; its surface is reversed when FaceInSurfaceSense reports true.
        if (bcitSurface != null && loopList.Count > 0)
        {
          if (face.FaceInSurfaceSense())
          {
            bcitSurface.Reverse();
          }

          faceList.Add(new AC.Shared.Geometry.SolidModel.Face(bcitSurface, loopList.ToArray()));
        }
      }

      // Conversion is all-or-nothing: for a body with 6 faces, one of them toroidal, only 5 faces
      // convert, so null is returned instead of a partial solid.
      if (faceList.Count > 0 && faceList.Count == faces.Count())
      {
        AC.Shared.Geometry.SolidModel.Shell shell = new AC.Shared.Geometry.SolidModel.Shell(faceList.ToArray());
        AC.Shared.Geometry.SolidModel.Lump lump = new AC.Shared.Geometry.SolidModel.Lump(new AC.Shared.Geometry.SolidModel.Shell[] { shell });
        AC.Shared.Geometry.SolidModel.BrepSolid solid = new AC.Shared.Geometry.SolidModel.BrepSolid(lump);

        // The finished single-shell, single-lump solid is scaled by 1000 in one step, which
        // converts the API's metres to millimetres.
        solid.Transform(Matrix4.ScaleMatrix(1000));
        return solid;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Creates the faceted solid from SolidWorks bodies.
    /// </summary>
    /// <param name="solidworksBodies">The SolidWorks bodies.</param>
    /// <remarks></remarks>
    private AC.Shared.Geometry.SolidModel.FacetedSolid CreateFacetedFromIBody2(SolidWorks.Interop.sldworks.IBody2[] solidworksBodies)
    {
      // The facets of all given bodies go into one vertex list and one polygon list, so the result
      // is a single faceted solid.
      List<Vector3> vertexList = new List<Vector3>();
      List<List<int>> faceIndexLists = new List<List<int>>();

      foreach (SolidWorks.Interop.sldworks.IBody2 solidworksBody in solidworksBodies)
      {
        object[] faces = solidworksBody.GetFaces();

        foreach (SolidWorks.Interop.sldworks.IFace2 face in faces)
        {
          // The body's tessellation is requested and computed again for every face, and only the
          // facets belonging to the current face are read from it.
          SolidWorks.Interop.sldworks.ITessellation tessellation = solidworksBody.GetTessellation(null) as SolidWorks.Interop.sldworks.ITessellation;
          if (tessellation != null)
          {
            // NeedFaceFacetMap must be set before Tessellate, otherwise GetFaceFacets cannot map a
            // face to its facets.
            tessellation.NeedFaceFacetMap = true;
            tessellation.ImprovedQuality = true;
            tessellation.MatchType = 2;

            bool result = tessellation.Tessellate();
            if (result)
            {
              // Each facet becomes one polygon, built by following its fins, the directed edges
              // between two vertex indices.
              Array facets = (Array)tessellation.GetFaceFacets(face);
              foreach (int faceIndex in facets)
              {
                List<int> faceIndexList = new List<int>();

                Array fins = (Array)tessellation.GetFacetFins(faceIndex);

                foreach (int finId in fins)
                {

                if (fins.Length > 3)
                  {
                    Debugger.Break();
                  }

                  Array vertexIndices = (Array)tessellation.GetFinVertices(finId);
                  double[] vertex1 = tessellation.GetVertexPoint((int)vertexIndices.GetValue(0));
                  double[] vertex2 = tessellation.GetVertexPoint((int)vertexIndices.GetValue(1));

                  if (vertexIndices.Length > 2)
                  {
                    Debugger.Break();
                  }

                  // A fin's start point is added only when it differs from the last point added or
                  // the polygon is still empty, and its end point only when it does not close back
                  // onto the polygon's first point. For fins A→B, B→C, C→A this gives the polygon
                  // A, B, C.
                  Vector3 vertex1a = Matrix4.ScaleMatrix(1000) * new Vector3(vertex1);
                  if(vertexList.Count == 0 || faceIndexList.Count == 0 || vertexList.Last() != vertex1a)
                  {
                  vertexList.Add(vertex1a);
                    faceIndexList.Add(vertexList.Count - 1);
                  }

                  Vector3 vertex2a = Matrix4.ScaleMatrix(1000) * new Vector3(vertex2);
                  if(vertexList[faceIndexList.First()] != vertex2a)
                  {
                    vertexList.Add(vertex2a);
                    faceIndexList.Add(vertexList.Count - 1);
                  }
                }

                // Points are never shared between polygons, so each facet's vertices are stored
                // again even where facets touch.
                faceIndexLists.Add(faceIndexList);
              }
            }
          }
        }
      }

      return new AC.Shared.Geometry.SolidModel.FacetedSolid(vertexList, faceIndexLists);
    }

    /// <summary>
    /// Creates the faceted solid from the tessellation triangles of the faces of SolidWorks bodies.
    /// </summary>
    /// <param name="solidworksBodies">The solidworks bodies.</param>
    /// <returns>An instance of <see cref="AC.Shared.Geometry.SolidModel.FacetedSolid"/>.</returns>
    private AC.Shared.Geometry.SolidModel.FacetedSolid CreateFacetedFromIFace2TessTris(SolidWorks.Interop.sldworks.IBody2[] solidworksBodies)
    {
      // Every triangle of every face gets three new vertices with no sharing; the index lists
      // simply point at consecutive positions in vertexList.
      List<Vector3> vertexList = new List<Vector3>();
      List<List<int>> faceIndexLists = new List<List<int>>();

      foreach (SolidWorks.Interop.sldworks.IBody2 solidworksBody in solidworksBodies)
      {
        object bodyPersistanceID = _modelDocExt.GetPersistReference3(solidworksBody);

        object[] faces = solidworksBody.GetFaces();
        foreach (SolidWorks.Interop.sldworks.IFace2 face in faces)
        {
          // GetTessTriangles returns a flat array of 9 numbers per triangle, the x, y, z of three
          // corners, or DBNull when the face has no triangles.
          dynamic tessTrisObj = face.GetTessTriangles(true); //get all triangles
          if (!(tessTrisObj is DBNull))
          {
            // Stepping by 9 reads one triangle per pass. For example, a face with 18 values in a
            // fresh solid gives 6 vertices and the polygons [0,1,2] and [3,4,5].
            for (int i = 0; i < tessTrisObj.Length; i += 9)
            {
              List<int> faceIndexList = new List<int>();

              // Each corner is scaled by 1000 to match the translation scaling in the assembly
              // transforms.
              vertexList.Add(Matrix4.ScaleMatrix(1000) * new Vector3((double)tessTrisObj[i], (double)tessTrisObj[i + 1], (double)tessTrisObj[i + 2])); //store x, y, z
              faceIndexList.Add(vertexList.Count - 1);

              vertexList.Add(Matrix4.ScaleMatrix(1000) * new Vector3((double)tessTrisObj[i + 3], (double)tessTrisObj[i + 4], (double)tessTrisObj[i + 5])); //store x, y, z
              faceIndexList.Add(vertexList.Count - 1);

              vertexList.Add(Matrix4.ScaleMatrix(1000) * new Vector3((double)tessTrisObj[i + 6], (double)tessTrisObj[i + 7], (double)tessTrisObj[i + 8])); //store x, y, z
              faceIndexList.Add(vertexList.Count - 1);

              faceIndexLists.Add(faceIndexList);
            }
          }
        }
      }

      return new AC.Shared.Geometry.SolidModel.FacetedSolid(vertexList, faceIndexLists);
    }
    #endregion
  }
}
