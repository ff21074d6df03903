// Stand-in for vmomi.dll of the VCB framework: present so the framework is found; no code.
