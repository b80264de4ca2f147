// Scripts of PermissionManagementForm.aspx (a pop-up): the enable option, the role choices and the OK check.
// permissionSettingChanged is declared by the page.

// Enabled ("0") lets the roles be chosen, Disabled ("1") does not.
function ElriFen_EnabledOptionListOnSelectChanged(option) {
    var radio = option.tagName == 'INPUT' ? option : option.getElementsByTagName('input')[0];
    var inputs = document.getElementsByTagName('input');
    for (var i = 0; i < inputs.length; i++) {
        if (inputs[i].type == 'checkbox') inputs[i].disabled = radio.value != '0';
    }
    permissionSettingChanged = true;
}

function ElriFen_RoleOnSelectChanged(role) {
    permissionSettingChanged = true;
}

// OK: when permission management is enabled, at least one role must be ticked.
function ElriFen_ValidatePermissionChecked(button, message) {
    var inputs = document.getElementsByTagName('input'), enabled = false, roleChecked = false;
    for (var i = 0; i < inputs.length; i++) {
        if (inputs[i].type == 'radio' && inputs[i].checked && inputs[i].value == '0') enabled = true;
        if (inputs[i].type == 'checkbox' && inputs[i].checked) roleChecked = true;
    }
    if (enabled && !roleChecked) {
        alert(message);
        return false;
    }
    return true;
}
